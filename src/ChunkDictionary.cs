/*
 * Maps each chunk prefab's name to the prefab. The map is built from ChunkPrefabs on the first
 * read of Dictionary and cached after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChunkDictionary : MonoBehaviour {
    public GameObject[] ChunkPrefabs;

    private Dictionary<string, GameObject> dictionary;
    public Dictionary<string, GameObject> Dictionary
    {
        get
        {
            if (dictionary == null)
            {
                dictionary = new Dictionary<string, GameObject>();

                for (int gIndex = 0, arrayLen = ChunkPrefabs.Length; gIndex < arrayLen; gIndex++)
                {
                    GameObject chunk = ChunkPrefabs[gIndex];
                    // Assigning through the indexer means a later prefab with the same name
                    // replaces an earlier one instead of throwing.
                    dictionary[chunk.name] = chunk;
                }
            }

            return dictionary;
        }
    }
}
