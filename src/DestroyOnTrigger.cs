/*
 * Destroys its own game object when a trigger collision begins.
 */
using UnityEngine;

public class DestroyOnTrigger : MonoBehaviour {

	void OnTriggerEnter(){
		Destroy (gameObject);
	}

}
