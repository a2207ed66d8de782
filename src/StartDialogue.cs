using UnityEngine;

public class StartDialogue : MonoBehaviour
{
    public Gifty_Move gifty;
    public GameObject dialoguePanel;
    public GameObject dText;
    public PauseMenu pauseController;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Freezes the player and blocks pausing until DialogueScript's last line undoes both.
    /// </summary>
    public void DialogueStart()
    {
        gifty.enabled = false;
        dialoguePanel.SetActive(true);
        dText.SetActive(true);
        // Blocking pause stops Escape from turning movement back on halfway through a dialogue.
        pauseController.canPause = false;
    }
}
