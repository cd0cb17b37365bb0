/*
 * Base for components that broadcast CustomEvents through CustomEventStream, by default on
 * "Logic". Awake calls the virtual Initiate so subclasses can hook their setup.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class LogicSpeaker : MonoBehaviour
{
    public bool EmittionEnabled = true;
    public GameObject LogicTarget;

    protected virtual void Awake()
    {
        Initiate();
    }

    public virtual void Initiate()
    {
    }

    /// <summary>
    /// Broadcasts only while EmittionEnabled is true.
    /// </summary>
    protected virtual void RaiseLogicCustomEvent(CustomEvent info, string Channel = "Logic")
    {
        if (EmittionEnabled)
        {
            CustomEventStream.Instance.Broadcast(info, Channel);
        }
    }

    /// <summary>
    /// Broadcasts immediately and does not check EmittionEnabled.
    /// </summary>
    protected virtual void AsyncRaiseLogicEvent(CustomEvent info, string channel = "Logic")
    {
        CustomEventStream.Instance.Broadcast(info, channel);
    }

    private IEnumerator AsyncRaiseLogicEventEnum(CustomEvent info, string channel = "Logic")
    {
        CustomEventStream.Instance.Broadcast(info, channel);
        yield return null;
    }
}
