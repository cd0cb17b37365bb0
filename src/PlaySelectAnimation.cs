/*
 * Fires the Animator's fly trigger each time the object is enabled.
 */
using UnityEngine;

public class PlaySelectAnimation : MonoBehaviour
{
	void OnEnable () {
		Animator anim = GetComponent<Animator>();
		anim.SetTrigger("fly");
	}
}
