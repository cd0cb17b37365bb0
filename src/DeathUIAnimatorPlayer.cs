/*
 * Fires the Visible animator trigger each time the object is enabled.
 */
using UnityEngine;

public class DeathUIAnimatorPlayer : MonoBehaviour {

	Animator animator;

	void Awake () {
		animator = GetComponent<Animator>();
	}

	void OnEnable () {
		animator.SetTrigger("Visible");
	}
	
}
