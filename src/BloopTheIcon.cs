using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;

/// <summary>
/// Listens on the Logic channel and fires the Animator trigger named by animationName whenever an
/// event contains eventName; both names are set in the inspector.
/// </summary>
public class BloopTheIcon : Base
{
    public string animationName;
    public string eventName;
    void Bloop(string animName)
    {
        GetComponent<Animator>().SetTrigger(animName);
    }

    protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
    }

    protected override IEnumerable<Channel> Channels
    {
        get { return new[] { new Channel("Logic", Handler) }; }
    }

    void Handler(CustomEvent ce)
    {
        if (ce.Contains(eventName))
        {
            Bloop(animationName);
        }
    }
}
