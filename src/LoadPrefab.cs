/*
 * Instantiates each entry of prefabs once at Start, unparented and at the prefab's own stored
 * transform. LoadAsFolder instead instantiates every GameObject found under the Resources path
 * named by target.
 */
using UnityEngine;

public class LoadPrefab : MonoBehaviour {
    public string target;

    public GameObject[] prefabs;

    private void Start() {
        LoadIndividuals();
        
    }

    private void LoadIndividuals() {
        for (int i = 0, n = prefabs.Length; i < n; i++) {
            Instantiate(prefabs[i]);
        }
    }

    private void LoadAsFolder() {
        GameObject[] gObjects = Resources.LoadAll<GameObject>(target);

        for (int i = 0, n = gObjects.Length; i < n; i++) {
            Instantiate(gObjects[i]);
        }
    }
}
