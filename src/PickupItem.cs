/*
 * Swaps the character, plays a phrase and advances the mission when Gifty_Move presses E on this
 * item, but only after a DialogueScript line has set canPickup.
 */
using UnityEngine;

public class PickupItem : MonoBehaviour
{
    public GameObject oldCharacter;
    public GameObject newCharacter;
    public bool canPickup = false;
    public AudioSource giftyAudio;
    public AudioClip giftyPhrase;
    public Animator missionPanel;
    public GameObject oldMission;
    public GameObject newMission;
    public GameObject oldMissionPause;
    public GameObject newMissionPause;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PickItem()
    {
        // When canPickup is false nothing happens, yet Gifty_Move has already cleared its item
        // flag, so the player must re-enter the trigger to try again.
        if(canPickup)
        {
            oldCharacter.SetActive(false);
            newCharacter.SetActive(true);
            giftyAudio.clip = giftyPhrase;
            giftyAudio.Play();
            // The rest of this method still runs after the item object is hidden.
            gameObject.SetActive(false);
            oldMission.SetActive(false);
            newMission.SetActive(true);
            missionPanel.Play("Base Layer.Mission_fly", 0, 0.0f);
            oldMissionPause.SetActive(false);
            newMissionPause.SetActive(true);
        }
    }
}
