// A plain stand-in for the engine's scene, video and UI modules, beside UnityEngine.cs: it is not the
// engine.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene asked for, which the host loads after the frame.
        public static string requested;
        public static void LoadScene(string sceneName) => requested = sceneName;
    }
}

namespace UnityEngine.Video
{
    // Plays once for its length in seconds of frames, then raises loopPointReached.
    public class VideoPlayer : Behaviour
    {
        public double length, time;
        public event Action<VideoPlayer> loopPointReached;

        void Update()
        {
            if (time >= length) return;
            time += Time.deltaTime;
            if (time >= length) loopPointReached?.Invoke(this);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
