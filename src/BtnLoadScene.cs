using UnityEngine;
using UnityEngine.SceneManagement;

public class BtnLoadScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hooked up as a button callback; the name must match a scene in the build settings.
    /// </summary>
    public void LoadScene(string sceneString)
    {
        SceneManager.LoadScene(sceneString);
    }
}
