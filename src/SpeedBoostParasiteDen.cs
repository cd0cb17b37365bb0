/*
 * Each frame, Update drives every SpeedParasite in Parasites through Init, OnGoing and End,
 * changing the player's LamperMovement.SpeedBoost additively. A parasite adds its initial boost
 * when it starts. After that it swaps its previous contribution for the initial boost scaled by
 * the curve at the elapsed fraction. At End it removes whatever it last added and reports three
 * design events. Ended parasites are gathered in terminated and pruned from Parasites after the
 * loop.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AM;

public class SpeedBoostParasiteDen : MonoBehaviour
{
    
    /// <summary>
    /// previousBoost records exactly what this instance currently adds to SpeedBoost, so that
    /// amount can be taken back later.
    /// </summary>
    public class SpeedParasite
    {

        public enum Status { Init, OnGoing, End };

        public float duration;
        public float initialBoost;
        public AnimationCurve degrationCurve;

        public float currentTime;
        public float durationRemaining;
        public float previousBoost;

        public Status status;

        /// <summary>
        /// durationRemaining stays 0 here and is only set from duration on the first Init pass.
        /// </summary>
        public SpeedParasite(float duration, float initialBoost, AnimationCurve degrationCurve)
        {
            currentTime = 0f;
            durationRemaining = 0f;
            previousBoost = 0f;

            status = Status.Init;

            this.duration = duration;
            this.initialBoost = initialBoost;
            this.degrationCurve = degrationCurve;
        }
    }

    /// <summary>
    /// Parasites added here are started on the next Update.
    /// </summary>
    public HashSet<SpeedParasite> Parasites = new HashSet<SpeedParasite>();
    /// <summary>
    /// Holds whichever parasite HandleParasite processed most recently.
    /// </summary>
    public static SpeedParasite parasiteAnalytic;

    private HashSet<SpeedParasite> terminated = new HashSet<SpeedParasite>();


    LamperMovement lmov;

    void Start()
    {
        lmov = Baselamper.Instance.GetComponent<LamperMovement>();

    }

    void Update()
    {
        // Apply the status
        foreach (var parasite in Parasites)
            HandleParasite(parasite);

        // Trim parasites
        if (terminated.Count > 0)
            Parasites.RemoveWhere((SpeedParasite parasite) => {
                return terminated.Contains(parasite);
            });
        
    
    }

    void HandleParasite(SpeedParasite parasite)
    {
        parasiteAnalytic = parasite;

        if (parasite.status == SpeedParasite.Status.Init)
        {
            parasite.currentTime = 0f;
            parasite.durationRemaining = parasite.duration;

            lmov.SpeedBoost += parasite.initialBoost;
            parasite.previousBoost = parasite.initialBoost;

            parasite.status = SpeedParasite.Status.OnGoing;
        }

        if (parasite.status == SpeedParasite.Status.OnGoing)
            if (!(parasite.durationRemaining > 0f) || !lmov.isAlive)
                    parasite.status = SpeedParasite.Status.End;

        if (parasite.status == SpeedParasite.Status.OnGoing)
        {

            // The fraction is taken before this frame's time is subtracted. For example, a
            // duration of 2 with 1.5 remaining gives 0.25.
            float currentPoint = (parasite.duration - parasite.durationRemaining) / parasite.duration;
            parasite.durationRemaining -= Time.deltaTime;

            // Overshooting clamps the time to 0 and ends the boost, so the curve is never
            // evaluated for this frame.
            if (parasite.durationRemaining < 0f)
            {
                parasite.durationRemaining = 0f;
                parasite.status = SpeedParasite.Status.End;
            }

            if (parasite.status == SpeedParasite.Status.OnGoing)
            {
                // On the first OnGoing frame the fraction is 0, so the initial boost is left
                // unchanged.
                if (currentPoint > 0f)
                {
                    float newSpeedBoost = parasite.initialBoost * parasite.degrationCurve.Evaluate(currentPoint);

                    // Removing the old share and adding the new one leaves other contributions to
                    // SpeedBoost untouched. For example, an initial boost of 3 with a curve value
                    // of 0.5 turns a contribution of 3 into 1.5.
                    lmov.SpeedBoost -= parasite.previousBoost;
                    lmov.SpeedBoost += newSpeedBoost;

                    parasite.previousBoost = newSpeedBoost;
                }
                parasite.currentTime += Time.deltaTime;
            }
            
        }


        if (parasite.status == SpeedParasite.Status.End)
        {

            // This subtracts the last amount this parasite added, which removes its whole effect.
            lmov.SpeedBoost -= parasite.previousBoost;
            terminated.Add(parasite);

            // analytics
            AnalysisEvent eventData = new AnalysisEvent("speed_boost_end");
            eventData.AddLayer("speed_boost_duration");
            eventData.Value = parasite.duration;
            AnalysisManager.ReportDesign(eventData);

            eventData = new AnalysisEvent("speed_boost_end");
            eventData.AddLayer("chunk");
            eventData.AddLayer(LevelCreator.instance.CurrentChunk.name);
            AnalysisManager.ReportDesign(eventData);

            eventData = new AnalysisEvent("speed_boost_end");
            eventData.AddLayer("environment");
            // The cast is needed to reach Environment, which the CurrentChunk reference does not
            // expose directly.
            Chunk chunkData = (Chunk)LevelCreator.instance.CurrentChunk;
            eventData.AddLayer(chunkData.Environment.name);
            AnalysisManager.ReportDesign(eventData);
        }
    }
}
