using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Disables a object by distance from the player.
/// </summary>
public class DisableByDistance : Norlanor.Framework.Base, PlatformConversionUpdatable {

	/// <summary>
	/// The maximum range of the game objects visibility.
	/// </summary>
	public float MaxRange;
	/// <summary>
	/// First child, toggled by its distance from the player position.
	/// </summary>
	Transform childTransform;
    private float maxRangeSquared;

	/// <summary>
	/// Declares the listener
	/// </summary>
	protected override IEnumerable<Channel> Channels {
		get {
			// Updates on each "PlayerMovement" event.
			return new Channel[]{new Channel("PlayerMovement", Handler)};
		}
	}

	void HandleDistance(Vector3 pos){
		if(childTransform == null){
			return;
		}
		var myPos = childTransform.position;
		var distSqr = (myPos - pos).sqrMagnitude;
		// Squared distances are compared, which avoids a square root per event.
		if(distSqr < maxRangeSquared){
			childTransform.gameObject.SetActive(true);
		}else{
			childTransform.gameObject.SetActive(false);
		}

	}

	public void UpdateValues(BuildSettingsScriptableObject settings){
		// Turns this component on and sets MaxRange from the build settings.
		enabled = true;
		MaxRange = settings.disableByDistanceRange;
	}

	protected override void OnStart () {
		
	}

	protected override void OnEnable ()
	{
        base.OnEnable();
		// Needs at least one child, or GetChild(0) throws.
		childTransform = transform.GetChild(0);
        maxRangeSquared = MaxRange * MaxRange; //prefetch sqrmag
	}

	protected override void OnAwake () {
	}

	void Handler(CustomEvent ce){
		HandleDistance((Vector3)ce["LamperPosition"]);
	}
}
