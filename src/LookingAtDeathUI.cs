/*
 * Tracks whether this object faces world forward, the direction of the death UI, and raises a
 * LookingDeathUI notification on the DeathUI channel each time that state flips. Listeners use
 * IsLookEvent and GetValue to recognise and read the notification. The component subscribes to no
 * channels itself.
 */
using Norlanor.Framework;
using System.Collections.Generic;
using UnityEngine;

public class LookingAtDeathUI : Base {
    public const string ChannelName = "DeathUI";
    private const string lookKey = "LookingDeathUI";
    private const string valueKey = "Looking";

    private Transform objTransform;
    private bool looking = false;

    public float MinDot = 0.5f;

    private Vector3 DeathUIDirection = Vector3.forward;

    protected override void OnStart() {
        objTransform = this.transform;
    }

    protected override void OnAwake() {
        // nothing to do here
    }

    /// <summary>
    /// An event is raised only on a change. Since looking starts false, nothing is sent until the
    /// first look.
    /// </summary>
    private bool Looking {
        get { return looking; }
        set {
            if (value != this.looking) {
                looking = value;
                RaiseLookEvent(value);
            }
        }
    }

    private void RaiseLookEvent(bool value) {
        NotificationEvent lookEvent = new NotificationEvent(lookKey);
        lookEvent[valueKey] = value;
        this.Raise(lookEvent, ChannelName);
    }

    public static bool IsLookEvent(CustomEvent logicEvent) {
        if (logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == lookKey) {
            return true;
        }
        return false;
    }

    public static bool GetValue(CustomEvent logicEvent) {
        return (bool)logicEvent[valueKey];
    }

    protected override IEnumerable<Channel> Channels {
        get {
            return new Channel[] { };
        }
    }

    private void Update() {
        // For a unit forward vector the dot product is the cosine of the angle, so the default 0.5
        // means within 60 degrees.
        if (Vector3.Dot(objTransform.forward, DeathUIDirection) >= MinDot) {
            Looking = true;
        } else {
            Looking = false;
        }
    }
}
