/*
 * Advances a scripted conversation one line at a time. Each line object waits for Return, hides
 * itself, and then applies the effects its flags select, in the order shown. StartDialogue opens
 * the panel, freezes Gifty_Move and blocks pausing. The line marked last undoes all three. Other
 * lines can open a portal and save progress, swap characters, play a phrase, unlock a PickupItem
 * or advance the mission.
 */
using System.IO;
using UnityEngine;

public class DialogueScript : MonoBehaviour
{
    public bool isThereNext;
    public GameObject nextText;
    public bool isLast;
    public PauseMenu pauseController;
    public GameObject dialoguePanel;
    public Gifty_Move gifty;
    public bool opensPortal;
    public GameObject portal;

    public bool changesCharacter;
    public GameObject oldChar;
    public GameObject newChar;

    public bool playsAudioOnGifty;
    public AudioClip giftyPhrase;
    public AudioSource giftySource;

    public bool allowsPickOfItem;
    public PickupItem pickupItem;

    public bool changesMission;
    public Animator missionPanel;
    public GameObject oldMission;
    public GameObject newMission;

    public GameObject oldMissionPause;
    public GameObject newMissionPause;
    public string areaNum;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Update runs only while this line object is active, so hiding it here stops it from
        // reacting to later presses.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            gameObject.SetActive(false);
            if (isThereNext)
            {
                nextText.SetActive(true);
            }
            if (isLast)
            {
                gifty.enabled = true;
                dialoguePanel.SetActive(false);
                pauseController.canPause = true;
            }
            if (opensPortal)
            {
                portal.SetActive(true);
                // Overwrites the first line of the progress file with areaNum and keeps any other
                // lines; MainMenu reads that line to pick the starting scene. The file must
                // already hold at least one line, as CreateSaveDataFiles writes it.
                string[] currProgress = File.ReadAllLines(Application.persistentDataPath + "\\SaveData\\progress.txt");
                currProgress[0] = areaNum;
                File.WriteAllLines(Application.persistentDataPath + "\\SaveData\\progress.txt", currProgress);
            }
            if (changesCharacter)
            {
                oldChar.SetActive(false);
                newChar.SetActive(true);
            }
            if (playsAudioOnGifty)
            {
                giftySource.clip = giftyPhrase;
                giftySource.Play();
            }
            if (allowsPickOfItem)
            {
                pickupItem.canPickup = true;
            }
            if(changesMission)
            {
                oldMission.SetActive(false);
                newMission.SetActive(true);
                // Playing on layer 0 from normalized time 0 restarts the mission animation even if
                // it is already playing.
                missionPanel.Play("Base Layer.Mission_fly", 0, 0.0f);
                oldMissionPause.SetActive(false);
                newMissionPause.SetActive(true);
            }
        }
    }
}
