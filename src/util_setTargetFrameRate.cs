/*
 * Asks the engine to aim for 60 frames per second as soon as this object wakes.
 */
using UnityEngine;

public class util_setTargetFrameRate : MonoBehaviour {

	void Awake() {
		Application.targetFrameRate = 60;
	}
}
