/*
 * StorePersistData has an empty body, so calling it changes nothing.
 */
using UnityEngine;

public class MainMenuSceneTransitionPersistantDataStorageHandler : MonoBehaviour {
    public void StorePersistData() {
    }
}
