/*
 * Sets its Animator to idle on enable. When an object whose root carries a Baselamper enters its
 * trigger, it fires the attack trigger and plays GiezerSound once.
 */
using UnityEngine;
using System.Collections;

[SelectionBase]
public class LavaGiezer : MonoBehaviour {

	public float height = 10;
	public float speed = 1;
	private Animator anim;
	public AudioClip GiezerSound;
	void OnEnable() {
		anim = GetComponent<Animator> ();
        // Silences Animator warnings.
        anim.logWarnings = false;
		anim.SetTrigger ("idle");
	}

	void OnTriggerEnter(Collider other){
		if (other.transform.root.GetComponentInParent<Baselamper> () != null) {

			anim.SetTrigger ("attack");
			GetComponent<AudioSource>().PlayOneShot(GiezerSound);
		}

	}

    IEnumerator Giezer()
    {

        yield return null;
    }
}
