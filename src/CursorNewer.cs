/*
 * Records one shared cursor reference, one face distance and one rose flag in static fields. Each
 * awakening cursor overwrites Instance, but only the first one's Z position becomes
 * DistanceFromFace. OnStart copies the inspector UseRose into the static USE_ROSE. While UseRose
 * is off, each left mouse press broadcasts a Select action on the UI channel.
 */
using UnityEngine;
using System.Collections.Generic;
using Norlanor.Framework;

public class CursorNewer : Base {
    public static bool USE_ROSE = false;
    public bool UseRose = false;
	/// <summary>
	/// The -1 marks the value as not yet set; OnAwake fills it once from the first cursor's z, and
	/// later cursors leave it alone.
	/// </summary>
	private static float dFromFace = -1f;
	public static float DistanceFromFace { get { return dFromFace; } }
    private const string BlipTrigger = "blip";

    // Setup defaults
    private static CursorNewer _instance = null;

    private Animator anim = null;

    private readonly ActionEvent SelectAction = new ActionEvent("Select");
    private const string UIChannel = "UIChannel";

    protected override IEnumerable<Channel> Channels {
        get {
            return new Channel[] {
            };
        }
    }

    public static CursorNewer Instance {
        get {
            return _instance;
        }
    }

    private void Update() {
        if(!UseRose && Input.GetMouseButtonDown(0)) {
            CustomEventStream.Instance.Broadcast(SelectAction, UIChannel);
        }
    }

    public void BlipCursor() {
        // The trigger is sent only while the Animator fetched in OnAwake is active and enabled, so
        // BlipCursor must not run before OnAwake.
        if(anim.isActiveAndEnabled) {
            anim.SetTrigger(BlipTrigger);
        }
    }

    protected override void OnStart() {
        USE_ROSE = UseRose;
    }

    protected override void OnAwake() {
        if(dFromFace < 0f) {
            dFromFace = transform.position.z;
        }

        anim = GetComponent<Animator>();

        _instance = this;
    }
}
