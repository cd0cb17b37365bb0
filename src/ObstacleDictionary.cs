/*
 * Keeps one lookup from prefab name to obstacle prefab that lasts across scene loads and is
 * reachable from anywhere; Start fills it from the ObstaclePrefabs array set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleDictionary : MonoBehaviour
{
    public static ObstacleDictionary Instance { get; private set; }

    public GameObject[] ObstaclePrefabs;

    public Dictionary<string, GameObject> ObstaclePrefabsDictionary;

    /// <summary>
    /// Returns null for an unknown name instead of throwing; a read before Start has run finds the
    /// dictionary still null.
    /// </summary>
    public GameObject this[string name]
    {
        get
        {
            if (ObstaclePrefabsDictionary.ContainsKey(name))
                return ObstaclePrefabsDictionary[name];
            else
                return null;
        }   
    }


    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
        DontDestroyOnLoad(gameObject);
    }

	void Start ()
    {
        ObstaclePrefabsDictionary = new Dictionary<string, GameObject>();
        for (int i = 0, count = ObstaclePrefabs.Length; i < count; i++)
        {
            // Keys on the prefab's name, so when two prefabs share a name only the later one is
            // kept.
            ObstaclePrefabsDictionary[ObstaclePrefabs[i].name] = ObstaclePrefabs[i];
        }
	}
}
