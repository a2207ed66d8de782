/*
 * Runs the title screen. Return loads the area scene chosen by the saved progress, and public
 * methods turn that key on or off, change the resolution, reset progress or quit.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public bool canPress = true;
    public string area1;
    public string area2;
    public string area3;
    public string area4;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (canPress && Input.GetKeyDown(KeyCode.Return))
        {
            string[] currProgress = File.ReadAllLines(Application.persistentDataPath + "\\SaveData\\progress.txt");
            // The values "0" to "3" pick area1 to area4; any other first line leaves the menu
            // where it is.
            if(currProgress[0] == "0")
            {
                SceneManager.LoadScene(area1);
            }
            else if (currProgress[0] == "1")
            {
                SceneManager.LoadScene(area2);
            }
            else if (currProgress[0] == "2")
            {
                SceneManager.LoadScene(area3);
            }
            else if (currProgress[0] == "3")
            {
                SceneManager.LoadScene(area4);
            }
        }
    }

    public void ToggleCanClickOff()
    {
        canPress = false;
    }
    public void ToggleCanClickOn()
    {
        canPress = true;
    }
    public void ChangeResolution(string resSplit)
    {
        // Expects width, height and a fullscreen flag joined by '|'; for example, "1920|1080|true"
        // calls SetResolution(1920, 1080, true).
        string[] splitRes = resSplit.Split('|');
        Screen.SetResolution(int.Parse(splitRes[0]), int.Parse(splitRes[1]), bool.Parse(splitRes[2]));
    }

    public void ResetData()
    {
        string[] currProgress = File.ReadAllLines(Application.persistentDataPath + "\\SaveData\\progress.txt");
        // Only the first line goes back to "0", so the next Return loads area1 and any other lines
        // stay as they were.
        currProgress[0] = "0";
        File.WriteAllLines(Application.persistentDataPath + "\\SaveData\\progress.txt", currProgress);
    }
    public void QuitTheGame()
    {
        Application.Quit(); 
    }
}
