using System.Collections;
using UnityEngine;
using UnityEngine.UI; // Required for the Text component

public class TypewriterEffect : MonoBehaviour
{
    [TextArea(15, 20)]
    public string fullText;
    public float typingSpeed = 0.05f; // Seconds per character

    private Text textComponent;

    public AudioSource soundObj;
    public AudioClip sound;
    public float pitchMin;
    public float pitchMax;

    void Start()
    {
        // Get the Text component attached to the same GameObject
        textComponent = GetComponent<Text>();
        // Begin the typewriter coroutine
        StartCoroutine(TypeText());

        // The coroutine has already run up to its first wait before this line; PlayOneShot takes
        // its clip argument, so order does not matter.
        soundObj.clip = sound;
    }

    IEnumerator TypeText()
    {
        textComponent.text = "";
        foreach (char c in fullText)
        {
            textComponent.text += c;
            // Each character gets a random pitch between pitchMin and pitchMax so typing sounds
            // less repetitive.
            soundObj.pitch = Random.Range(pitchMin, pitchMax);
            soundObj.PlayOneShot(sound);
            // Speed is per character: 0.05 seconds times 100 characters takes about 5 seconds.
            yield return new WaitForSeconds(typingSpeed);
        }
    }
}
