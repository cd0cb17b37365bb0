/*
 * Runs timed magnet effects. Each MagnetParasite in Parasites goes from Init to OnGoing to End
 * across Update calls. While ongoing, the effect pulls Coin-tagged colliders on the Collectable
 * layer within its radius toward the lamper. At the end it clears the lamper's Magnetic flag,
 * reports three analytics events, broadcasts a Hide notification on the parasite's display
 * channel, and stops its audio. Ended parasites go into terminated, and Update removes them from
 * Parasites only after the loop, because changing a HashSet while enumerating it throws.
 */
using System;
using System.Collections.Generic;
using AM;
using UnityEngine;

public class MagnetParasiteDen : MonoBehaviour
{
    public class MagnetParasite
    {
        public enum Status
        {
            Init,
            OnGoing,
            End
        }

        public float duration;
        public float magnetStrength;
        public float magnetRadius;
        public float durationRemaining;
        public AudioSource source;
        public string displayID;
        public MagnetParasite.Status status;

        public MagnetParasite(float duration, float magnetStrength, float magnetRadius, AudioSource source, string displayID)
        {
            durationRemaining = 0f;
            status = MagnetParasite.Status.Init;
            this.duration = duration;
            this.magnetRadius = magnetRadius;
            this.magnetStrength = magnetStrength;
            this.source = source;
            this.displayID = displayID;
        }


    }
    private Baselamper baseLamper;
    private Transform lamperTransform;
    private int layers;

    public HashSet<MagnetParasite> Parasites = new HashSet<MagnetParasite>();
    private HashSet<MagnetParasite> terminated = new HashSet<MagnetParasite>();

    // Use this for initialization
    void Start()
    {
        baseLamper = Baselamper.Instance;
        lamperTransform = baseLamper.LamperTransform;
        layers = 1 << LayerMask.NameToLayer("Collectable");
    }

    // Update is called once per frame
    void Update()
    {
        if (Parasites.Count > 0)
        {
            foreach (MagnetParasite parasite in Parasites)
            {
                HandleParasite(parasite);
            }
        }
        if (terminated.Count > 0)
        {
            // Runs after the foreach has finished, so the set is never changed during enumeration.
            Parasites.RemoveWhere((parasite) => { return terminated.Contains(parasite); });
        }
    }

    private void HandleParasite(MagnetParasite parasite)
    {
        // Init and the checks below run in the same call, so a parasite with zero duration ends on
        // its first frame without pulling any coins.
        if (parasite.status == MagnetParasite.Status.Init)
        {
            baseLamper.Magnetic = true;
            parasite.durationRemaining = parasite.duration;
            parasite.status = MagnetParasite.Status.OnGoing;
        }

        // The countdown runs after this check, so End comes one frame after the time drops to zero
        // or below; e.g. duration 0.05 with deltaTime 0.02 goes 0.03, 0.01, -0.01, then ends on
        // the fourth frame.
        if (parasite.status == MagnetParasite.Status.OnGoing && parasite.durationRemaining <= 0)
        {
            parasite.status = MagnetParasite.Status.End;
        }

        if (parasite.status == MagnetParasite.Status.OnGoing)
        {
            parasite.durationRemaining -= Time.deltaTime;
            Collider[] cols = Physics.OverlapSphere(lamperTransform.position, parasite.magnetRadius, layers);
            for (int i = 0; i < cols.Length; i++)
            {
                if (cols[i].tag == "Coin")
                {
                    Transform colTransform = cols[i].transform;
                    // magnetStrength is in units per second, and MoveTowards stops at the lamper
                    // instead of overshooting it.
                    colTransform.position = Vector3.MoveTowards(colTransform.position, lamperTransform.position, parasite.magnetStrength * Time.deltaTime);
                }
            }
        }

        if (parasite.status == MagnetParasite.Status.End)
        {
            baseLamper.Magnetic = false;
            AnalysisEvent evt = new AnalysisEvent("magnet_mode_end");
            evt.AddLayer("magnet_mode_duration");
            // Reports the configured duration, not the time actually elapsed.
            evt.Value = parasite.duration;
            AnalysisManager.ReportDesign(evt);

            evt = new AnalysisEvent("magnet_mode_end");
            evt.AddLayer("chunk");
            evt.AddLayer(LevelCreator.instance.CurrentChunk.name);
            AnalysisManager.ReportDesign(evt);

            evt = new AnalysisEvent("magnet_mode_end");
            evt.AddLayer("environment");
            // The cast throws InvalidCastException if the current chunk is not a Chunk.
            Chunk chunk = (Chunk)LevelCreator.instance.CurrentChunk;
            evt.AddLayer(chunk.Environment.name);
            AnalysisManager.ReportDesign(evt);

            NotificationEvent notification = new NotificationEvent("Hide");
            notification["Channel"] = parasite.displayID;
            CustomEventStream.Instance.Broadcast(notification, "Logic");

            parasite.source.Stop();
            terminated.Add(parasite);
        }
    }
}
