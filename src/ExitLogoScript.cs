/*
 * Steps a logo animation through exit and fade by polling layer 0 each frame. On reaching
 * "LogoAnimation_Static" it sets the Exit trigger and broadcasts an Exit action on "Logic". On
 * reaching "LogoAnimation_Completed" it broadcasts "FadeToBlack" on "Fade". Each broadcast happens
 * once. An Exit action arriving on "Main" also sets the trigger, whatever the flags say.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExitLogoScript : MonoBehaviour
{
    private Animator animator;
    /// <summary>
    /// One-shot flags, so each broadcast happens once even though the state is polled every frame.
    /// </summary>
    private bool exited = false;
    private bool finished = false;

    public String firstTryStage = "Tutorial";
    public String generalStage = "MainMenu";

    // Use this for initialization
    private void Start ()
	{
	    animator = GetComponent<Animator>();
	    CustomEventStream.Instance.Subscribe(EventHandler, "Main", true);
	}
	
	// Update is called once per frame
	private void Update () {
	    if (!exited)
	    {
	        if (animator.GetCurrentAnimatorStateInfo(0).IsName("LogoAnimation_Static"))
	        {
	            animator.SetTrigger("Exit");
                CustomEventStream.Instance.Broadcast(new ActionEvent("Exit"), "Logic");
	            exited = true;
	        }
	    }
        if (!finished)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("LogoAnimation_Completed"))
            {
                CustomEventStream.Instance.Broadcast(new ActionEvent("FadeToBlack"), "Fade");
                finished = true;
            }
        }
	}

    void EventHandler(CustomEvent evnt)
    {
        // The Type check comes first; a missing "Action" reads null and does not match.
        if (evnt.Type == "Action" && (string)evnt["Action"] == "Exit")
        {
            ExitLogo();
        }
    }

    public void ExitLogo()
    {
        animator.SetTrigger("Exit");
    }
}
