/*
 * Score-screen row for distance. From a "DeathScore" event holding both "Notification" and
 * "Distance", it stores the distance, floors it as the final score and shows it with the Appended
 * suffix. At Awake it copies its ScoreMultiplier into a static field shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

using Norlanor.Framework;

[RequireComponent(typeof(TextMesh))]
public class ScoreScreenDistance : ScoreScreenRow
{
    public static float scoreMultiplier;
    public string Appended = " ft";
    double distance;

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
            // Floors the stored distance, so 123.9 becomes 123.
            return Mathf.Floor((float)distance);
        }
    }

    protected override bool OnReceiveScore(CustomEvent ce)
    {
        if (ce.Contains(new[] { "Notification", "Distance" }))
        {
            // This unboxing cast needs a boxed double. A boxed int or float throws.
            distance = (double)ce["Distance"];
            return true;
        }
        return false;
    }

    protected override string FormattedString(float score)
    {
        // Appended becomes part of the format string, so braces in it would be read as format
        // items. "{0:0}" rounds, so a rollup value of 12.6 shows as "13 ft".
        var ret = string.Format("{0:0}" + Appended, score);
        return ret;
    }
}
