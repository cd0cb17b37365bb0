/*
 * Fades a sprite in when a FadeToBlack action arrives on the "Fade" channel and, in step with the
 * fade, asks the LevelLoader to load the main menu.
 */
using UnityEngine;
using System.Collections;
using System;

public class StartOnBlackSprite : MonoBehaviour {

    public float FadeInDelay;

    private float FadeTime = 1;
    private FadeRenderer alph;

	// Use this for initialization
	void Start () {
        alph = GetComponent<FadeRenderer>();

        // Called once at Start, before subscribing, so this reset is requested before any fade to
        // black can begin.
        alph.Fade(0, 0.0f, 0);
        CustomEventStream.Instance.Subscribe(EventHandler, "Fade", true);
	}

    void EventHandler(CustomEvent evnt)
    {
        if (evnt.Type == "Action" && (string) evnt["Action"] == "FadeToBlack")
        {     
            // The fade and the wait both use FadeTime, so the load request is sent once the fade's
            // time has passed.
            alph.Fade(FadeTime, 1.0f, 0);   
            StartCoroutine(LoadScene("MainMenu", FadeTime));
        }
    }

    /// <summary>
    /// Same sequence as in StartOnBlack: TransitionScene is sent at once, then Start with Stage
    /// "Loading" and the destination after waitTime seconds.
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
