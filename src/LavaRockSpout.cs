/*
 * Fires the Animator's attack trigger and plays Sound once when an object whose root carries a
 * Baselamper enters.
 */
using UnityEngine;

[SelectionBase]
public class LavaRockSpout : MonoBehaviour {
	public AudioClip Sound;
	void OnTriggerEnter(Collider other){
		if (other.transform.root.GetComponent<Baselamper> () != null) {
			GetComponent<Animator>().SetTrigger("attack");
			GetComponent<AudioSource>().PlayOneShot(Sound);
		}
	}
}
