/*
 * Drives the player character. WASD moves it and mirrors its body, and a timer cycles walking
 * materials. Trigger contacts record which NPC, item or crime scene is in reach so that E can act
 * on it. A portal trigger plays an animation and loads nextArea after one second. Other scripts
 * freeze the character by disabling this component, while canAnimate blocks only movement and the
 * key-release resets during a crime scene analysis, until CrimeSceneLogic lifts it after two
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Gifty_Move : MonoBehaviour
{
    public float speed;
    public Renderer body;
    public Material[] walkingAnims;
    public int animIndex;
    public int numOfAnims;
    public bool isWalking;
    public bool isCollidingNpc;
    public GameObject collidedNpc;
    public float animDelay = 0.50f;
    public string nextArea;
    public Animator bodyMesh;
    public bool isCollidingItem;
    public GameObject collidedItem;

    public bool isCollidingCrimeScene;
    public GameObject collidedCrimeScene; 
    public AudioClip analyzeTime;
    public Material analyzeMat;
    public bool canAnimate = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (canAnimate && Input.GetKey(KeyCode.W))
        {
            // Translate works in local space by default. W moves along negative forward and S
            // along positive forward, and A and D use right with opposite signs, so the world
            // direction depends on how the object is rotated.
            transform.Translate(Vector3.forward * -speed * Time.deltaTime);
            isWalking = true;
        }
        if (canAnimate && Input.GetKey(KeyCode.S))
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            isWalking = true;
        }
        if (canAnimate && Input.GetKey(KeyCode.A))
        {
            transform.Translate(Vector3.right * speed * Time.deltaTime);
            // Only the sign of the x scale differs between A and D, which mirrors the body
            // horizontally.
            body.transform.localScale = new Vector3(0.1587569f, 0.1587569f, 0.1587569f);
            isWalking = true;
        }
        if (canAnimate && Input.GetKey(KeyCode.D))
        {
            transform.Translate(Vector3.right * -speed * Time.deltaTime);
            body.transform.localScale = new Vector3(-0.1587569f, 0.1587569f, 0.1587569f);
            isWalking = true;
        }
        // Releasing any one movement key stops the cycle and shows the idle material, even if
        // another key is still held. That held key sets isWalking again on the next frame.
        if (canAnimate && Input.GetKeyUp(KeyCode.W))
        {
            isWalking = false;
            body.material = walkingAnims[0];
        }
        if (canAnimate && Input.GetKeyUp(KeyCode.A))
        {
            isWalking = false;
            body.material = walkingAnims[0];
        }
        if (canAnimate && Input.GetKeyUp(KeyCode.S))
        {
            isWalking = false;
            body.material = walkingAnims[0];
        }
        if (canAnimate && Input.GetKeyUp(KeyCode.D))
        {
            isWalking = false;
            body.material = walkingAnims[0];
        }
        if (isWalking)
        {
            animDelay -= Time.deltaTime;
            if (animDelay <= 0)
            {
                // Indexes 0 through numOfAnims are used, so walkingAnims must hold numOfAnims + 1
                // materials. With numOfAnims 3 and animIndex 3, the next tick wraps to 0. The
                // first step waits out the initial 0.5 seconds and later steps wait 0.35 seconds.
                // The remaining delay carries over between walks.
                if (animIndex == numOfAnims)
                {
                    animIndex = 0;
                }
                else
                {
                    animIndex = animIndex + 1;
                }
                animDelay = 0.35f;
                body.material = walkingAnims[animIndex];
            }
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            if(isCollidingNpc)
            {
                collidedNpc.transform.Find("TalkBub").gameObject.SetActive(false);
                collidedNpc.GetComponent<StartDialogue>().DialogueStart();
                // Clearing the flag stops a second E press from restarting the dialogue, so the
                // player must leave and re-enter the trigger to talk again.
                isCollidingNpc = false;
            }

            if(isCollidingItem)
            {
                isCollidingItem = false;
                collidedItem.GetComponent<PickupItem>().PickItem();
            }

            if (isCollidingCrimeScene)
            {
                isCollidingCrimeScene = false;
                body.material = analyzeMat;
                GetComponent<AudioSource>().clip = analyzeTime;
                GetComponent<AudioSource>().Play();
                StartCoroutine(CrimeSceneLogic());
                // Setting canAnimate to false keeps the key-release handlers from replacing
                // analyzeMat until CrimeSceneLogic restores the idle material.
                canAnimate = false;
                collidedCrimeScene.transform.Find("CrimeSceneBub").gameObject.SetActive(false);
            }
        }
    }

    public void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.CompareTag("Npc"))
        {
            coll.gameObject.transform.Find("TalkBub").gameObject.SetActive(true);
            isCollidingNpc = true;
            collidedNpc = coll.gameObject;
        }
        if(coll.gameObject.CompareTag("Itemm"))
        {
            coll.gameObject.transform.Find("PickupBub").gameObject.SetActive(true);
            isCollidingItem = true;
            collidedItem = coll.gameObject;
        }
        if (coll.gameObject.CompareTag("CrimeScene"))
        {
            coll.gameObject.transform.Find("CrimeSceneBub").gameObject.SetActive(true);
            isCollidingCrimeScene = true;
            collidedCrimeScene = coll.gameObject;
        }
        if(coll.gameObject.CompareTag("Portal"))
        {
            bodyMesh.enabled = true;
            bodyMesh.Play("Base Layer.New State");
            // Coroutines keep running on a disabled component, so the scene still loads after one
            // second while input is ignored.
            enabled = false;
            StartCoroutine(ToNextArea());
        }
    }

    public void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.CompareTag("Npc"))
        {
            // Only the bubble and the flag are reset; the stored object reference stays until the
            // next entry of the same tag replaces it.
            coll.gameObject.transform.Find("TalkBub").gameObject.SetActive(false);
            isCollidingNpc = false;
        }
        if (coll.gameObject.CompareTag("Itemm"))
        {
            coll.gameObject.transform.Find("PickupBub").gameObject.SetActive(false);
            isCollidingItem = false;
        }
        if (coll.gameObject.CompareTag("CrimeScene"))
        {
            coll.gameObject.transform.Find("CrimeSceneBub").gameObject.SetActive(false);
            isCollidingCrimeScene = false;
        }
    }

    IEnumerator ToNextArea()
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(nextArea);
    }
    /// <summary>
    /// After two seconds it opens the crime scene's dialogue, which disables this component, then
    /// restores the idle material and allows movement again.
    /// </summary>
    IEnumerator CrimeSceneLogic()
    {
        yield return new WaitForSeconds(2f);
        collidedCrimeScene.GetComponent<StartDialogue>().DialogueStart();
        body.material = walkingAnims[0];
        canAnimate = true; 
    }
}
