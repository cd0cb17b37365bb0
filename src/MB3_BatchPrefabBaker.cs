/*
 * Holds source/result prefab pairs, serialized so they can be edited in the inspector.
 */
using UnityEngine;

public class MB3_BatchPrefabBaker : MonoBehaviour {
    [System.Serializable]
    public class MB3_PrefabBakerRow
    {
        public GameObject sourcePrefab;
        public GameObject resultPrefab;
    }

    public MB3_PrefabBakerRow[] prefabRows;
}
