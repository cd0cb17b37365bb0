/*
 * On collection, plays the positive sound and broadcasts a Display notification for DisplayID on
 * the Logic channel. It then starts the Armor coroutine, which sets the collector's Protected
 * flag.
 */
using UnityEngine;
using System.Collections;

public class Powerup_Armor : PowerUp {
	protected override void OnCollect(Baselamper baseLamper)
	{
		baseLamper.GetComponent<LamperSounds>().PlayPositiveSound();
		NotificationEvent ne = new NotificationEvent("Display");
		ne["Channel"] = DisplayID;
		CustomEventStream.Instance.Broadcast(ne, "Logic");
		// Starting the coroutine by name passes baseLamper as its single argument.
		StartCoroutine("Armor", baseLamper);
	}

	IEnumerator Armor(Baselamper baseLamper) {
		baseLamper.Protected = true;
		yield return null;
	}
}
