/*
 * Makes a selectable option that listens on the "Logic" channel: when an event's "Target" entry is
 * this object, it broadcasts its own name as OnChoiceMade through its parent's hierarchy and blips
 * the cursor. Each RoseChoice under that parent then marks itself blipping; the one whose name
 * matches grows, then all shrink to nothing and are destroyed. Die unsubscribes and destroys the
 * object at the end of the frame unless a blip is already running.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

using Norlanor.Framework;


public class RoseChoice : Base {
    const string ChoiceMadeMethod = "OnChoiceMade";
    const string TargetKey = "Target";
    
    const string TargetChannelKey = "Logic";
    
    bool blipping;
    
    protected override IEnumerable<Channel> Channels {
        get {
            return new[] {
                new Channel (HandleTarget, TargetChannelKey),
            };
        }
    }
    
    protected override void OnStart ()
    {
        // NOT USED
    }

    protected override void OnAwake ()
    {
        // NOT USED
    }
    protected override void OnDisable ()
    {
        base.OnDisable ();
        Destroy(gameObject);
    }
    
    void HandleTarget (CustomEvent ce)
    {
        if (IsTargetEvent(ce) && IsBeingTargetted(ce)) {
            // BroadcastMessage reaches every component under the parent, this object and its
            // sibling choices included; DontRequireReceiver keeps objects that lack OnChoiceMade
            // from raising an error.
            ObjectTransform.parent.BroadcastMessage(ChoiceMadeMethod, name, SendMessageOptions.DontRequireReceiver);
            
            CursorNewer.Instance.BlipCursor();
        }
    }
    
    public override void Die ()
    {
        UnsubscribeAll();
        StartCoroutine(DelayCheckKill());
    }
    
    IEnumerator DelayCheckKill()
    {
        yield return new WaitForEndOfFrame();
        // A choice already running BlipTheThing destroys itself when that finishes, so it is left
        // alone here.
        if (!blipping) Destroy(gameObject);
    }
    
    void OnChoiceMade (string choice)
    {
        blipping = true;
        bool yes = name.Equals(choice, StringComparison.CurrentCultureIgnoreCase);
        StartCoroutine(BlipTheThing(yes));
    }
    
    IEnumerator BlipTheThing(bool yes)
    {
        Transform t = transform;
        float phase1Time = .25f;
        float phase1EndScale = .7f;
        float phase2Time = .1f;
        float timeElapsed = 0;
        
        Vector3 initialScale = t.localScale;
        
        while (timeElapsed < phase1Time)
        {
            // Scale grows linearly from 1x towards 1.7x over 0.25 s, for example 1.35x at 0.125 s.
            // Only the chosen option applies it, but the others still wait the same time before
            // all shrink to zero over 0.1 s.
            Vector3 nowScale = initialScale * (1 + timeElapsed/phase1Time*phase1EndScale);
            if (yes) t.localScale = nowScale;
            timeElapsed += Time.deltaTime;
            yield return new WaitForSeconds(0);
        }
        
        if (yes) {
            initialScale *= 1 + phase1EndScale;
            t.localScale = initialScale;
        }
        
        timeElapsed = 0;
        while (timeElapsed < phase2Time)
        {
            Vector3 nowScale = initialScale * (1 - timeElapsed/phase2Time);
            t.localScale = nowScale;
            timeElapsed += Time.deltaTime;
            yield return new WaitForSeconds(0);
        }
        
        yield return new WaitForSeconds(0);
        Destroy(gameObject);
    }
    
    bool IsBeingTargetted (CustomEvent logicEvent)
    {
        return (GameObject)logicEvent[TargetKey] == gameObject;
    }
    
    bool IsTargetEvent (CustomEvent logicEvent)
    {
        return logicEvent.ContainsKey(TargetKey);
    }
}
