/*
 * When a logic event names this object as its Target, plays the blrup animation trigger and a
 * one-shot sound on the attached AudioSource.
 */
using UnityEngine;

public class BlrupOnTargetted : LogicListener {

    public AudioClip blrupSound;

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        if(IsBeingTargetted(logicEvent))
        {
            GetComponent<Animator>().SetTrigger("blrup");
            GetComponent<AudioSource>().PlayOneShot(blrupSound);
        }
    }

    bool IsBeingTargetted(CustomEvent logicEvent)
    {
        return logicEvent.ContainsKey("Target") && ((GameObject)logicEvent["Target"] == this.gameObject);
    }
}
