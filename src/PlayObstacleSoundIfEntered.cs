/*
 * Plays the FlyBy sound of an Obstacle that enters the trigger; other colliders are ignored.
 */
using UnityEngine;

public class PlayObstacleSoundIfEntered : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
	  Obstacle script = other.gameObject.GetComponent<Obstacle>();
	  if (script != null) {
	    script.PlaySound("FlyBy", true);
	  }
	}
}
