using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WrapperSequenceLogic : MonoBehaviour {
    #region Fields

    public ObstacleSequence latestSequence;

    public List<ObstacleSequence> sequences = new List<ObstacleSequence>();

    /// <summary>
    /// The current sequence of GameObjects as they are referenced in the scene.
    /// </summary>
    public List<GameObject> currentSequence = new List<GameObject>();

    private GameObject sequencerObject = null;

    #endregion

    #region Monobehaviours

    private void Awake() {
        // Disabled sequences are dropped once here, so random picks never see them; the i-- keeps
        // the loop from skipping the element that shifts into the removed slot.
        for (int i = 0; i < sequences.Count; i++) {
            if (!sequences[i].Enabled) {
                sequences.RemoveAt(i--);
            }
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// The difficulty of the current sequence. If the index is -1 then there's no sequenceAsset.
    /// </summary>
    public int CurrentDifficulty {
        // Returns -1 until a difficulty-based pick has run, because only GetSequenceWithDifficulty
        // sets latestSequence; random picks leave it unchanged.
        get {
            if (latestSequence == null) {
                return -1;
            }
            return latestSequence.Difficulty;
        }
    }

    /// <summary>
    /// A reference to the gameobject that has attached the sequencer logic.
    /// </summary>
    public GameObject SequencerObject {
        get {
            // Caches the owning GameObject on first access; it then returns this component's own
            // object for the rest of its life.
            if (sequencerObject == null) {
                sequencerObject = this.gameObject;
            }
            return sequencerObject;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Trigger the current sequence to appear in the current scene.
    /// </summary>
    public void GetRandomObstacleSequenceFromPool() {
        // An empty list starts no coroutine, so currentSequence keeps the previous obstacles.
        if (sequences.Count > 0) {
            StartCoroutine(GetObstaclesFromPool(GetRandomSequence()));
        }
    }

    /// <summary>
    /// Gets various sequences from the pool tool.
    /// </summary>
    /// <param name="difficulty">Difficulty.</param>
    public void GetRandomObstacleSequenceFromPool(int difficulty) {
        if (sequences.Count > 0) {
            StartCoroutine(GetObstaclesFromPool(GetSequenceWithDifficulty(difficulty)));
        }
    }

    /// <summary>
    /// Starts the spawning coroutine and returns after one frame; the spawn itself runs on and may
    /// still be going when this finishes. An out-of-range index does nothing.
    /// </summary>
    public IEnumerator GetIndexedObstacleSequenceFromPool(int index) {
        if (sequences != null && index >= 0 && index < sequences.Count) {
            StartCoroutine(GetObstaclesFromPool(sequences[index]));
        }
        yield return null;
    }

    /// <summary>
    /// Creates fresh instances instead of drawing from the pool, and leaves them unparented; a bad
    /// index gives an empty list, never null.
    /// </summary>
    public List<GameObject> InstantiateIndexedObstacleSequence(int index) {
        if (sequences != null && index >= 0 && index < sequences.Count) {
            return InstantiateObstacles(sequences[index]);
        }
        return new List<GameObject>();
    }

    public List<GameObject> InstantiateRandomObstacleSequence() {
        if (sequences != null && sequences.Count > 0) {
            return InstantiateObstacles(GetRandomSequence());
        }
        return new List<GameObject>();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Spawns one obstacle per frame to spread the cost. currentSequence is replaced only once
    /// every entry has spawned, so it holds the old list while this runs.
    /// </summary>
    private IEnumerator GetObstaclesFromPool(ObstacleSequence sequence) {
        List<GameObject> objList = new List<GameObject>(sequence.DesignObstaclePrefabs.Count);
        int i = 0;
        while (i < sequence.DesignObstaclePrefabs.Count) {
            ObstacleObject obsobj = sequence.DesignObstaclePrefabs[i];
            GameObject objpref = obsobj.ObstaclePrefab;
            // The pool result is added even for a null prefab, so objList indexes stay aligned
            // with DesignObstaclePrefabs.
            objList.Add(PoolDictionary.Instance.InstantiateFromPool(objpref, true));
            if (objpref != null) {
                objList[i].transform.localPosition = obsobj.Position;
                objList[i].transform.localEulerAngles = obsobj.EulerAngle;
                // Parenting happens after the design position is written, and SpawnObstacle
                // carries that value into local space under this wrapper.
                SpawnObstacle(objList[i].transform, Vector3.zero);
            }
            yield return null;
            i++;
        }
        currentSequence = objList;
        yield return null;
    }

    private List<GameObject> InstantiateObstacles(ObstacleSequence sequence) {
        List<GameObject> objList = new List<GameObject>(sequence.DesignObstaclePrefabs.Count);

        for (int i = 0; i < sequence.DesignObstaclePrefabs.Count; i++) {
            ObstacleObject obsobj = sequence.DesignObstaclePrefabs[i];
            GameObject objpref = obsobj.ObstaclePrefab;
            // A missing prefab adds null, as the pooled path does.
            objList.Add(objpref != null ? Instantiate(objpref) : null);
            if (objpref != null) {
                objList[i].transform.localPosition = obsobj.Position;
                objList[i].transform.localEulerAngles = obsobj.EulerAngle;
            }
        }
        return objList;
    }

    /// <summary>
    /// Coroutine to populate the world based obstacles reference to the wrapper.
    /// </summary>
    /// <returns>The environment.</returns>
    private IEnumerator PopulateEnvironment() {
        if (currentSequence != null) {
            foreach (GameObject go in currentSequence) {
                if (go != null) {
                    SpawnObstacle(go.transform, Vector3.zero);
                }
                yield return null;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Resets the obstacle position and parent, and rotation to their original state.
    /// </summary>
    /// <param name="obstacleTransform">Obstacle transform.</param>
    private bool SpawnObstacle(Transform obstacleTransform, Vector3 RandomizationFactor) {
        // Reads the current world position and rotation and writes them back as local values under
        // this wrapper. For example, world position (0,0,5) becomes local (0,0,5) and so lands at
        // wrapper position + (0,0,5). RandomizationFactor is ignored.
        if (obstacleTransform != null) {
            Vector3 position = obstacleTransform.position;
            Quaternion quaternion = obstacleTransform.rotation;

            obstacleTransform.transform.parent = this.transform;
            obstacleTransform.localPosition = position; 
            obstacleTransform.localRotation = quaternion;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gets a random obstacle sequence.
    /// </summary>
    /// <returns>The random sequence.</returns>
    private ObstacleSequence GetRandomSequence() {
        if (sequences.Count > 0) {
            return sequences[UnityEngine.Random.Range(0, sequences.Count)];
        }
        return null;
    }

    /// <summary>
    /// Gets a sequence with a specified difficulty.
    /// </summary>
    /// <returns>The sequence with difficulty.</returns>
    /// <param name="difficulty">The difficultyToPickFrom of the sequence to be returned.</param>
    private ObstacleSequence GetSequenceWithDifficulty(int difficulty) {
        List<ObstacleSequence> sequencesWithDifficulty = new List<ObstacleSequence>();
        if (sequences.Count > 0) {
            foreach (ObstacleSequence os in sequences) {
                if (os.Difficulty == difficulty && os.Enabled) {
                    sequencesWithDifficulty.Add(os);
                }
            }
            // With no match, steps down one difficulty at a time. Asked for 3 with only 1s
            // present, it tries 2, then 1.
            if (sequencesWithDifficulty.Count == 0 && difficulty > 0) {
                return GetSequenceWithDifficulty(difficulty - 1);
            }
            // If difficulty 0 also has no match, any sequence is taken.
            if (sequencesWithDifficulty.Count == 0) {
                sequencesWithDifficulty = sequences;
            }
            latestSequence = sequencesWithDifficulty[UnityEngine.Random.Range(0, sequencesWithDifficulty.Count)];
            return latestSequence;
        }
        return null;
    }

    #endregion
}
