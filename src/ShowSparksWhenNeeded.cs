/*
 * Fades the child FadeRenderers in when a context menu with an unlock cost appears, and out when
 * that same menu is hidden. ShowListener remembers the event's "Channel" as the hovered character.
 * HideListener only fades out for a hide notification from that remembered channel, so a hide from
 * another character's menu leaves the sparks visible.
 */
using UnityEngine;
using Norlanor.Framework;

/// <summary>
/// This class will show or hide the sparks when needed.
/// </summary>
public class ShowSparksWhenNeeded : Base
{
    private FadeRenderer[] FadeRenderers;
    public float FadeTime = 0.05f;
    private string hoveredLamper;

    protected override System.Collections.Generic.IEnumerable<Channel> Channels
    {
        get
        {
            return new Channel[]
            {
                new Channel(ShowListener, "ContextMenu"),
                new Channel(HideListener, "ContextMenuSpawner")
            };
        }
    }

    protected override void OnStart()
    {
        FadeRenderers = GetComponentsInChildren<FadeRenderer>();
        // The renderers start in the hidden state until a menu with a cost arrives.
        Deactivate();
    }

    protected override void OnAwake()
    {
    }

    void ShowListener(CustomEvent ce)
    {
        if (ce.Contains(new string[] { "Notification", "CoinsToUnlock" }))
        {
            hoveredLamper = (string)ce["Channel"];
            Activate();
        }
    }

    void HideListener(CustomEvent ce)
    {
        if (ce.ContainsKey("Notification") && ce["Notification"].Equals("Hide") && hoveredLamper == (string)ce["Channel"])
        {
            Deactivate();
            hoveredLamper = string.Empty;
        }
    }

    void Activate()
    {
        for (int i = 0, j = FadeRenderers.Length; i < j; i++)
        {
            FadeRenderers[i].Fade(FadeTime, 1f, 0f);
        }
    }

    void Deactivate()
    {
        for (int i = 0, j = FadeRenderers.Length; i < j; i++)
        {
            FadeRenderers[i].Fade(FadeTime, 0f, 0f);
        }
    }
}
