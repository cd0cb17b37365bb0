/*
 * Score-screen row for sparks. It takes the "Sparks" count from a "DeathScore" event holding both
 * "Notification" and "Sparks" and rolls the display up to it. At Awake it copies its
 * ScoreMultiplier into a static field shared across instances.
 */
using System.Collections.Generic;

using UnityEngine;

using Norlanor.Framework;

[RequireComponent(typeof(TextMesh))]
public class ScoreScreenSparks : ScoreScreenRow
{
    int sparks;
    public static float scoreMultiplier;

    protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
        cached = this.GetComponent(typeof(TextMesh)) as TextMesh;
        scoreMultiplier = ScoreMultiplier;
    }

    protected override IEnumerable<Channel> Channels
    {
        get
        {
            return new[]
            {
                new Channel(RecieveScore, "DeathScore")
            };
        }
    }
    public override float FinalScore
    {
        get
        {
            return sparks;
        }
    }
    protected override bool OnReceiveScore(CustomEvent ce)
    {
        if (ce.Contains(new[] { "Notification", "Sparks" }))
        {
            // Needs a boxed int. Any other boxed numeric type throws here.
            sparks = (int)ce["Sparks"];
            return true;
        }
        return false;
    }
}
