/*
 * Sets Screen.sleepTimeout to NeverSleep at Start, so the screen does not dim or lock from
 * inactivity.
 */
using UnityEngine;

public class NeverSleep : MonoBehaviour {
    private void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
