/*
 * In the Tutorial scene, raises a "LamperPosition" notification with this object's Position on
 * "PlayerMovement" every BroadcastFrequency seconds. In any other scene the component destroys
 * itself as soon as it is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;
using UnityEngine;

public class BroadcastDistance : Base
{
    public float BroadcastFrequency;

    IEnumerator RecursiveBroadcast()
    {
        yield return new WaitForSeconds(BroadcastFrequency);
        var ne = new NotificationEvent("LamperPosition");
        ne["LamperPosition"] = Position;
        Raise(ne, "PlayerMovement");
        // Each pass starts a fresh coroutine instead of looping, so the broadcasts chain without
        // end.
        StartCoroutine(RecursiveBroadcast());
    }

    protected override IEnumerable<Channel> Channels
    {
        get { return new Channel[0]; }
    }

    protected void OnEnable()
    {
        base.OnEnable();
        if (Application.loadedLevelName != "Tutorial")
        {
            Destroy(this);
        } else
        {
            StartCoroutine(RecursiveBroadcast());
        }
        
    }

    protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
    }
}
