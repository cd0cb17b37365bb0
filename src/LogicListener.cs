/*
 * Base for event receivers. Initiate runs the speaker setup, then subscribes the abstract
 * LogicEventHandler to DefaultChannel, and Terminate unsubscribes it from the same channel.
 */
using System;

using UnityEngine;

public abstract class LogicListener : LogicSpeaker
{
    public abstract void LogicEventHandler(CustomEvent logicEvent);

    /// <summary>
    /// Read by both subscribe and unsubscribe, so an override must return the same name on each
    /// call for Terminate to detach the handler.
    /// </summary>
    public virtual string DefaultChannel
    {
        get { return "Logic"; }
    }

    private void Awake()
    {
        Initiate();
    }

    public override void Initiate()
    {
        base.Initiate();
        ConnectToLogic();
    }

    public virtual void Terminate()
    {
        DisconnectFromLogic();
    }
    protected virtual void ConnectToLogic()
    {
        CustomEventStream.Instance.Subscribe(LogicEventHandler, DefaultChannel, true);
    }
    protected virtual void DisconnectFromLogic()
    {
        CustomEventStream.Instance.Unsubscribe(LogicEventHandler, DefaultChannel);
    }

}
