/*
 * Plays a fade-to-black animation when a FadeToBlack action arrives on the "Fade" channel. It
 * tells the LevelLoader to start once the animator is in its Black state, or, through
 * FinishedGoingBlack, after a delay with a main-menu destination.
 */
using UnityEngine;
using System.Collections;
using System;

public class StartOnBlack : MonoBehaviour {

    private Animator objectAnimator;
    /// <summary>
    /// Looks up the Animator once and caches it. Both callers skip their work when no Animator is
    /// attached.
    /// </summary>
    private Animator ObjectAnimator
    {
        get
        {
            if (objectAnimator == null)
            {
                objectAnimator = GetComponent<Animator>();
            }
            return objectAnimator;
        }
    }
    
	// Use this for initialization

    void Start()
    {
        CustomEventStream.Instance.Subscribe(EventHandler, "Fade", true);
    }

    void EventHandler(CustomEvent evnt)
    {
        // Only Action events whose Action field is "FadeToBlack" set the trigger.
        if (evnt.Type == "Action" && (string) evnt["Action"] == "FadeToBlack")
        {
            if (ObjectAnimator != null)
            {
                ObjectAnimator.SetTrigger("Fade");
            }
        }
    }

    void FinishedGoingBlack()
    {
        StartCoroutine(LoadScene("MainMenu", 1f));
    }


	// Update is called once per frame
	void Update () {

        if (ObjectAnimator != null)
        {
            // Once the animator reaches the "Black" state, "Start" is sent to the LevelLoader and this
            // component removes itself, so the broadcast happens only once.
            if (ObjectAnimator.GetCurrentAnimatorStateInfo(0).IsName("Black"))
            {
                CustomEventStream.Instance.Broadcast(new ActionEvent("Start"), "LevelLoader");
                // Destroying the component also stops a LoadScene coroutine that is still waiting.
                Destroy(this);
            }
        }
	}

    /// <summary>
    /// Announces the transition at once, waits waitTime seconds of frame time, then asks the
    /// LevelLoader to load sceneName. With a wait of 1 second at 60 frames per second, the request
    /// goes out after about 60 frames.
    /// </summary>
    private IEnumerator LoadScene(string sceneName, float waitTime)
    {
        float time = 0f;

        CustomEvent preTransition = new ActionEvent("TransitionScene");
        CustomEventStream.Instance.Broadcast(preTransition, "LevelLoader");

        while (time < waitTime)
        {
            time += Time.deltaTime;
            yield return null;
        }

        CustomEvent info = new ActionEvent("Start");
        info["Stage"] = "Loading";
        info["Destination"] = sceneName;
        CustomEventStream.Instance.Broadcast(info, "LevelLoader");
    }
}
