/*
 * Starts the Animator's current layer-0 state at a random normalized point, so instances do not
 * play in step.
 */
using UnityEngine;

public class anim_randStartTime : MonoBehaviour {

	void Start () {
		float random_start = Random.value; //random value,0-1
		Animator _animator = gameObject.GetComponent<Animator>();
		int hashCode = _animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
		_animator.Play(hashCode,0,random_start);
	}
}
