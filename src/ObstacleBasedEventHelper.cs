/*
 * Advances the tutorial by position rather than by time. A TutorialNotification whose ID equals id
 * arms this helper. The first later "PlayerMovement" event reporting a LamperPosition with z
 * beyond this object's z broadcasts the notification for `next` and disarms it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Norlanor.Framework;

public class ObstacleBasedEventHelper : Base {
    public string id;
    public string next;

    /// <summary>
    /// Armed flag; each arming produces at most one broadcast.
    /// </summary>
    bool queued;

	protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
        queued = false;
    }

    protected override IEnumerable<Channel> Channels
    {
        get
        {
            return new Channel[] {
                new Channel("TutorialEvent", this.Handler),
                new Channel("PlayerMovement", this.DistanceHandler),
            };
        }
    }

    void Update()
    {
    }

    void Handler(CustomEvent ce)
    {
        if ((string)ce["Type"] == "TutorialNotification")
        {
            if (ce.ContainsKey("ID") && (string)ce["ID"] == id)
            {
                queued = true;
            }
        }
    }

    void DistanceHandler(CustomEvent ce)
    {
        // LamperPosition must be a boxed Vector3, or the cast throws.
        HandleDistance((Vector3)ce["LamperPosition"]);
    }

    void HandleNextEvent()
    {
        CustomEvent ce = new CustomEvent();
        ce["Type"] = "TutorialNotification";
        ce["ID"] = next;
        CustomEventStream.Instance.Broadcast(ce, "TutorialEvent");
        // Cleared after broadcasting, so further movement events do nothing until the ID is
        // received again.
        queued = false;
    }

    void HandleDistance(Vector3 lamperPos)
    {
        if (queued)
        {
            // Only z is compared: the player must have passed this object along the track.
            if (transform.position.z < lamperPos.z)
            {
                HandleNextEvent();
            }
        }
    }
}
