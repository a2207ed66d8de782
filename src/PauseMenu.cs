using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public bool canPause = true;
    public GameObject pauseScreen;
    public Gifty_Move gifty;
    public bool isPaused = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Escape opens the pause screen when allowed and closes it when it is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (canPause && !isPaused)
            {
                // Turning off the movement script freezes the player; game time itself keeps
                // running.
                gifty.enabled = false;
                pauseScreen.SetActive(true);
                isPaused = true;
            }
            else if (isPaused)
            {
                Unpause();
            }
        }
    }

    public void Unpause()
    {
        // A dialogue that started while paused keeps the player stopped until its last line.
        gifty.enabled = canPause;
        pauseScreen.SetActive(false);
        isPaused = false;
    }
}
