/*
 * Spins the object each frame by rotation, in degrees per second.
 */
using UnityEngine;
public class ContinuousRotation : MonoBehaviour {
    public Vector3 rotation;
    private void Update() {
        transform.Rotate(rotation * Time.deltaTime);
    }
}
