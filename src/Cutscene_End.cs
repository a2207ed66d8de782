using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class Cutscene_End: MonoBehaviour
{
    public VideoPlayer videoPlayerObj;

    public string sceneString; 
    // Start is called before the first frame update
    void Start()
    {
        // Loads the next scene once the video reaches its end; a looping player would fire this
        // each loop.
        videoPlayerObj.loopPointReached += OnVideoEnd;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnVideoEnd(VideoPlayer vp)
    {
        SceneManager.LoadScene(sceneString);
    }
}
