/*
 * Base class for score-screen rows that listen on "DeathScore". The subclass's OnReceiveScore
 * decides whether an event applies and stores its value. If it does, a coroutine counts the
 * TextMesh up from 0 to FinalScore over about 0.3 seconds and then writes the final value.
 * FormattedString is the subclasses' hook for the text shown at each step.
 */
using Norlanor.Framework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class ScoreScreenRow : Base
{
    protected TextMesh cached;
    private float _displayedScore;
    public float DisplayedScore
    {
        get
        {
            // Floors the in-progress value, so mid-rollup readers see whole numbers.
            return Mathf.Floor(_displayedScore);
        }
    }
    public float ScoreMultiplier;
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
    public abstract float FinalScore
    {
        get;
    }
    public void RecieveScore(CustomEvent ce)
    {
        if (OnReceiveScore(ce))
        {
            StartCoroutine(RollupScore());
        }
    }
    protected abstract bool OnReceiveScore(CustomEvent ce);

    protected virtual string FormattedString(float score)
    {
        var ret = string.Format("{0:0}", score);
        return ret;
    }
    IEnumerator RollupScore()
    {
        var now = 0f;
        var duration = .3f;
        // Each step adds one frame's deltaTime and then waits 0.05 s. Example: with FinalScore 200
        // and now at 0.15, the display shows 100.
        while (now < duration)
        {
            now += Time.deltaTime;
            _displayedScore = Mathf.Lerp(0, FinalScore, now / duration);
            cached.text = FormattedString(_displayedScore);
            yield return new WaitForSeconds(.05f);
        }
        // Writes the exact final value after the loop ends.
        _displayedScore = FinalScore;
        cached.text = FormattedString(FinalScore);
    }

    protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
        cached = this.GetComponent(typeof(TextMesh)) as TextMesh;
    }
}
