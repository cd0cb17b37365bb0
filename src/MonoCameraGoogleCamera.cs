/*
 * Its Start and Update callbacks are empty, so the component has no runtime effect.
 */
using UnityEngine;

public class MonoCameraGoogleCamera : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
    }
}
