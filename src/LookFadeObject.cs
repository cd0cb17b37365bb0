/*
 * Fades the alpha of every CanvasRenderer under this object in response to "Target" notifications.
 * It fades in when the target is this object and out otherwise. The fadingIn flag tracks the
 * wanted direction and also cancels any running Fade whose direction no longer matches it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LookFadeObject : LogicListener
{
    public GameObject FadeRoot;

    private CanvasRenderer[] renderers;
    private Material[] materials;
    private bool fadingIn = true;

    void Start ()
    {
        //collect all of the objects to fade; these need to be on canvases
        renderers = GetComponentsInChildren<CanvasRenderer>();
    }

    IEnumerator Fade(float value, float delta)
    {        
        bool starting = fadingIn;
        if (renderers != null && renderers.Length > 0)
        {
            // A single running value, seeded from the first renderer, is stepped once per renderer
            // and frame. With two renderers fading from 0 to 1 by 0.1, they receive 0.1, 0.2, 0.3
            // and so on in turn.
            float cur = renderers[0].GetAlpha();

            // One more pass after cur reaches value brings the renderers set before it there too.
            while (cur != value || renderers[0].GetAlpha() != value)
            {
                for (int i = 0; i < renderers.Length; ++i)
                {
                    if (starting != fadingIn)
                    {
                        yield break;
                    }
                    CanvasRenderer canRen = renderers[i];
                    cur = Mathf.MoveTowards(cur, value, delta);
                    canRen.SetAlpha(cur);
                    yield return null;
                }
            }
        }
    }


    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        //process events
        if (logicEvent.ContainsKey("Type"))
        {
            string type = (string)logicEvent["Type"];
            switch (type)
            {
                case "Notification":
                    HandleNotification(logicEvent);
                    break;
            }
        }
    }

    private void HandleNotification(CustomEvent logicEvent)
    {
        string notification = (string)logicEvent["Notification"];
        switch (notification)
        {
            case "Target":
                HandleSelect(logicEvent);
                break;
        }
    }

    private void HandleSelect(CustomEvent logicEvent)
    {
        GameObject select = (GameObject)logicEvent["Target"];
        if (select == this.gameObject)
        {
            // A fade-in starts on every matching target, even if one is already running; a
            // fade-out starts only when switching away from fading in.
            fadingIn = true;
            StartCoroutine(Fade(1, 0.1f));
        }
        else
        {
            if (fadingIn)
            {
                fadingIn = false;
                StartCoroutine(Fade(0, 0.1f));
            }
        }
    }
}
