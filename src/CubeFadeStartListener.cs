/*
 * Holds only empty Start and Update methods, so it adds no behaviour.
 */
using UnityEngine;
public class CubeFadeStartListener : MonoBehaviour {
    private void Start() {
    }
    private void Update() {
    }
}
