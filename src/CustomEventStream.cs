using System.Collections.Generic;
using UnityEngine;

public delegate void CustomEventHandler(CustomEvent e);

/// <summary>
/// Carries events by channel name to the handlers subscribed to that channel. One stream lives across
/// scenes and is made on first use.
/// </summary>
public class CustomEventStream : MonoBehaviour
{
    private static CustomEventStream instance;
    private readonly Dictionary<string, List<CustomEventHandler>> channels = new Dictionary<string, List<CustomEventHandler>>();

    public static bool Exists
    {
        get { return instance != null; }
    }

    public static CustomEventStream Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject stream = new GameObject("CustomEventStream");
                DontDestroyOnLoad(stream);
                instance = stream.AddComponent<CustomEventStream>();
            }
            return instance;
        }
    }

    /// <summary>
    /// With unique set, a handler already subscribed to the channel is not added again.
    /// </summary>
    public void Subscribe(CustomEventHandler handler, string channel, bool unique = true)
    {
        if (handler == null || channel == null) return;
        List<CustomEventHandler> handlers;
        if (!channels.TryGetValue(channel, out handlers))
        {
            handlers = new List<CustomEventHandler>();
            channels[channel] = handlers;
        }
        if (!unique || !handlers.Contains(handler))
        {
            handlers.Add(handler);
        }
    }

    public void Unsubscribe(CustomEventHandler handler, string channel)
    {
        List<CustomEventHandler> handlers;
        if (channel != null && channels.TryGetValue(channel, out handlers))
        {
            handlers.Remove(handler);
        }
    }

    /// <summary>
    /// Calls the channel's handlers at once, over a copy of the list, so handlers may subscribe,
    /// unsubscribe or load scenes meanwhile: every handler subscribed when the broadcast began is
    /// called. A handler whose object was destroyed is dropped.
    /// </summary>
    public void Broadcast(CustomEvent e, string channel)
    {
        List<CustomEventHandler> handlers;
        if (channel == null || !channels.TryGetValue(channel, out handlers)) return;
        foreach (CustomEventHandler handler in handlers.ToArray())
        {
            Object owner = handler.Target as Object;
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                handlers.Remove(handler);
                continue;
            }
            handler(e);
        }
    }

    public static void SBroadcast(CustomEvent e, string channel)
    {
        Instance.Broadcast(e, channel);
    }
}
