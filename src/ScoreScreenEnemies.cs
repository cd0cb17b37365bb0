/*
 * Score-screen row for enemies. It takes the "Enemies" count from a "DeathScore" event holding
 * both "Notification" and "Enemies" and rolls the display up to it. At Awake it copies its
 * ScoreMultiplier into a static field that the last instance to wake overwrites.
 */
using System.Collections.Generic;

using Norlanor.Framework;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class ScoreScreenEnemies : ScoreScreenRow
{
    public static float scoreMultiplier;
    int enemies;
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

    protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
        cached = this.GetComponent(typeof(TextMesh)) as TextMesh;
        scoreMultiplier = ScoreMultiplier;
    }

    public override float FinalScore
    {
        get
        {
            return enemies;
        }
    }

    protected override bool OnReceiveScore(CustomEvent ce)
    {
        if (ce.Contains(new[] { "Notification", "Enemies" }))
        {
            // Needs a boxed int. Any other boxed numeric type throws here.
            enemies = (int)ce["Enemies"];
            return true;
        }
        return false;
    }
}
