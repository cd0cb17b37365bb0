/*
 * Builds random obstacle layouts out of a pool of reusable obstacle objects.
 * GetRandomObstacleSequenceFromPool picks one of the inspector-set sequences. For each design
 * prefab in that sequence, it reads the prefab's direct children by name and pose, fetches one
 * object per name, and places it at that pose. A fetch first reuses a child of this object with
 * the same name, and otherwise clones the prefab stored under that name in ObstacleDictionary.
 * ReturnToPool puts an object back under this transform so a later fetch can find it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleSequenceLogicListener : MonoBehaviour
{
    private static ObstacleDictionary obstaclePrefabDictionary;

    private GameObject sequencerObject;

    public ObstacleSequence[] sequences;

    /// <summary>
    /// Reparenting under this transform is what makes the object findable by name in
    /// ExtractPoolObjectFromPool; it is also zeroed locally and deactivated so it waits hidden at
    /// the pool's position.
    /// </summary>
    public void ReturnToPool(GameObject target)
    {
        target.transform.parent = transform;
        target.transform.localPosition = Vector3.zero;

        if (target.activeSelf)
        {
            target.SetActive(false);
        }
    }

    static ObstacleDictionary ObstaclePrefabDictionary
    {
        get
        {
            // Cached on first use, so ObstacleDictionary.Instance is read once and shared by every
            // listener.
            if (obstaclePrefabDictionary == null)
                obstaclePrefabDictionary = ObstacleDictionary.Instance;
            return obstaclePrefabDictionary;
        }
    }

    public GameObject SequencerObject {
        get {
            if (sequencerObject == null)
                    sequencerObject = gameObject;
            return sequencerObject;
        }
    }
            

    List<GameObject> ExtractPoolObjectsFromObstaclePrefab(GameObject ObstaclePrefab)
    {
        List<GameObject> objectsInPrefab = ChildcareHelper.ReturnFirstLevelOfChildren(ObstaclePrefab);
        return objectsInPrefab;
    }

    GameObject ExtractPoolObjectFromPool(string poolObjectName)
    {
        // Look for the object in this object's pool
        foreach(Transform pooledTransform in this.transform)
        {
            // Matching is by exact name, so clones must keep their prefab's name. The first match
            // is detached from the pool and returned, which keeps it out of later searches.
            if (pooledTransform.name == poolObjectName)
            {
                pooledTransform.parent = null;
                return pooledTransform.gameObject;
            }
        }

        // If this line is executed, then the object was not foudn in this object's pool
        GameObject original = ObstaclePrefabDictionary[poolObjectName];

        // On a pool miss the prefab is cloned, given the prefab's name so it can be matched once
        // pooled, and handed back inactive.
        GameObject instance = Instantiate(original);
        instance.name = original.name;
        instance.SetActive(false);
        return instance;
    }


    GameObject[] ExtractPoolObjectsFromPool(string[] poolObjectNames)
    {
        // One object per name, in the same order, so index j lines up with the caller's list of
        // positions.
        GameObject[] gameObjects = new GameObject[poolObjectNames.Length];
        
        for(int i = 0; i < poolObjectNames.Length; i++)
        {
            GameObject gameObject = ExtractPoolObjectFromPool(poolObjectNames[i]);
        
            gameObjects[i] = gameObject;
        }
            
        return gameObjects;
    }

    public GameObject[][] GetRandomObstacleSequenceFromPool()
    {
        // With no sequences set, the result is null.
        if (sequences != null && sequences.Length > 0)
        {
            ObstacleSequence sequence = GetRandomSequence();
            GameObject[][] wrapper = GetWrapperObstacleFromPool(sequence);
            return wrapper;
        }
        return null;
    }

    GameObject[][] GetWrapperObstacleFromPool(ObstacleSequence sequence)
    {
        // There is one inner array per design prefab, in the sequence's order, and each holds the
        // objects for that prefab's direct children.
        GameObject[][] gameObjects = new GameObject[sequence.DesignObstaclePrefabs.Length][];

        for (int i = 0; i < sequence.DesignObstaclePrefabs.Length; i++)
        {
            GameObject DesignObstaclePrefab = sequence.DesignObstaclePrefabs[i];
            List<string> obstacleNames = new List<string>();
            List<Transform> systemPositions = new List<Transform>();

            foreach (Transform child in DesignObstaclePrefab.transform)
            {
                obstacleNames.Add(child.name);
                systemPositions.Add(child);
            }

            GameObject[] obstacles = ExtractPoolObjectsFromPool(obstacleNames.ToArray());

            for (int j = 0; j < obstacles.Length; j++)
            {
                // The child's local pose inside the design prefab becomes the fetched object's
                // world pose; for example, a child at local (0, 0, 12) puts its obstacle at world
                // (0, 0, 12).
                obstacles[j].transform.position = systemPositions[j].localPosition;
                obstacles[j].transform.rotation = systemPositions[j].localRotation;
            }


            gameObjects[i] = obstacles;
        }
        return gameObjects;
    }

    ObstacleSequence GetRandomSequence()
    {
        // The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
        // Length - 1.
        int index = Random.Range(0, sequences.Length);
        ObstacleSequence sequence = sequences[index];
        return sequence;
    }


    [System.Serializable]
    public class ObstacleSequence
    {       
        public int Difficulty;
        public GameObject[] DesignObstaclePrefabs;
    }
}
