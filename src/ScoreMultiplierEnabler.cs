/*
 * Calls Fade(FadeTime, 1, 0) on every listed FadeRenderer when BoostSystem.IsFabulous becomes true
 * and Fade(FadeTime, 0, 0) when it becomes false. Start applies the false state first.
 */
using System.Collections.Generic;

using UnityEngine;
public class ScoreMultiplierEnabler : MonoBehaviour
{
    /// <summary>
    /// Last observed state, so Fade is called only on transitions, not every frame.
    /// </summary>
    bool internalFabulousness;
    public List<FadeRenderer> FadeRenderers;
    public float FadeTime = 0.2f;

    void Start()
    {
        internalFabulousness = false;
        Deactivate();
    }
    void Update()
    {
        if (BoostSystem.IsFabulous && !internalFabulousness)
        {
            internalFabulousness = true;
            Activate();
        }
        else if (!BoostSystem.IsFabulous && internalFabulousness)
        {
            internalFabulousness = false;
            Deactivate();
        }
    }
    void Activate()
    {
        for (int i = 0, j = FadeRenderers.Count; i < j; i++)
        {
            FadeRenderers[i].Fade(FadeTime, 1, 0);
        }
    }
    void Deactivate()
    {
        for (int i = 0, j = FadeRenderers.Count; i < j; i++)
        {
            FadeRenderers[i].Fade(FadeTime, 0, 0);
        }
    }
}
