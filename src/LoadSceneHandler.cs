/*
 * Hands the received scene choice string straight to CommonEvents.Load.
 */
using UnityEngine;

public class LoadSceneHandler : MonoBehaviour {
    private void HandleLoadScene(string choice) {
        CommonEvents.Load(choice);
    }
}
