/*
 * Plays the particle system on LavaEffects when an object whose root carries a Baselamper enters
 * the trigger.
 */
using UnityEngine;

[SelectionBase]
public class LavaFissure : MonoBehaviour {

	public GameObject LavaEffects;
	void OnTriggerEnter(Collider other){
		if (other.transform.root.GetComponent<Baselamper> () != null) {
			LavaEffects.GetComponent<ParticleSystem>().Play();
		}
	}
}
