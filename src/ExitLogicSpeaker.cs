/*
 * On the first trigger contact by a collider tagged "Player" since the component was enabled,
 * waits for the end of the frame and then broadcasts an "Exit" ActionEvent on the "Exit" channel.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class ExitLogicSpeaker : LogicSpeaker
{
    private bool hasCollided;
    
    void OnEnable()
    {
        // Re-arms the one-shot flag each time the component is enabled.
        hasCollided = false;
    }

	private IEnumerator OnTriggerEnter(Collider other)
    {
        yield return new WaitForEndOfFrame();
        if (other.tag == "Player" && !hasCollided)
        {
            hasCollided = true;
            CustomEvent exitEvent = new ActionEvent("Exit");
            AsyncRaiseLogicEvent(exitEvent, "Exit");
        }
    }
}
