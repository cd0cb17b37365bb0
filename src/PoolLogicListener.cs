/*
 * Keeps a pool of inactive copies of PoolObjectPrefab as children of this object. Awake registers
 * the pool with PoolDictionary and makes sure the shared processor exists, and Start grows the
 * pool by one copy per frame up to StartingPoolObjectCount. Taking an object detaches the first
 * child and creates a copy on the spot if none is left. Returning reparents the object at once, or
 * through the processor's queue when given a transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PoolLogicListener : MonoBehaviour
{

    public bool settingParents;
    public GameObject PoolObjectPrefab;
    public int StartingPoolObjectCount;

    Queue<Transform> potentialChildren = new Queue<Transform>();
    Transform objectTransform;

    static PoolLogicProcessor processor;
    public static PoolLogicProcessor Processor
    {
        get
        {
            // Created lazily on a new GameObject and shared by every pool through the static
            // field.
            if (processor == null)
            {
                GameObject gObject = new GameObject("PoolLogicProcessor");
                processor = gObject.AddComponent<PoolLogicProcessor>();
            }
            return processor;
        }

    }
    static ObstacleDictionary obstaclePrefabDictionary;
    GameObject poolGameObject;

    void Awake()
    {
        PoolLogicProcessor p = Processor;
        objectTransform = transform;
        PoolDictionary.StaticRegisterNewPool(this);
    }
    public void Start()
    {
        StartCoroutine(FillPool());
    }

    void AddPotentialChildren()
    {
        Transform t = potentialChildren.Dequeue();
        t.parent = objectTransform;
        t.localPosition = Vector3.zero;
    }

    public void ReturnToPool(GameObject target)
    {
        // Immediate return: the object is parked at the pool's origin and deactivated.
        target.transform.parent = objectTransform;
        target.transform.localPosition = Vector3.zero;
        if(target.activeSelf)
            target.SetActive(false);
    }

    public void ReturnToPool(Transform targetTransform)
    {
        // Deferred return: nothing changes until the processor takes this pair off the queue in a
        // later Update.
        Processor.pairs.Enqueue(new PoolLogicProcessor.Pair(objectTransform, targetTransform));
    }

    static ObstacleDictionary ObstaclePrefabDictionary
    {
        get
        {
            if(obstaclePrefabDictionary == null)
            {
                obstaclePrefabDictionary = ObstacleDictionary.Instance;
            }
            return obstaclePrefabDictionary;
        }
    }

    public GameObject PoolGameObject
    {
        get
        {
            if(poolGameObject == null)
            {
                poolGameObject = gameObject;
            }
            return poolGameObject;
        }
    }




    List<GameObject> ExtractPoolObjectsFromObstaclePrefab(GameObject ObstaclePrefab)
    {
        List<GameObject> childrenObjects =
            ChildcareHelper.ReturnFirstLevelOfChildren(ObstaclePrefab);
        return childrenObjects;
    }

    public GameObject InstantiateFromThisPool(Vector3? position = null, Quaternion? rotation = null, bool active = true)
    {
        GameObject gObject = ExtractObjectFromPool();
        // Position and rotation are in world space and are applied only when given; otherwise the
        // object keeps its previous pose.
        if (position != null)
            gObject.transform.position = position.Value;
        if (rotation != null)
            gObject.transform.rotation = rotation.Value;

        gObject.SetActive(active);
        return gObject;
    }

    IEnumerator FillPool()
    {
        // Counts every child, so returned objects count toward the target, and objects taken
        // during filling make the loop add more. It stops once the count is reached.
        while (objectTransform.childCount < StartingPoolObjectCount)
        {
            AddCopyToPool(PoolObjectPrefab);
            yield return null;
        }
    }

    void AddCopyToPool(GameObject target)
    {
        GameObject gObject = Instantiate(target);
        // Setting the name back to the prefab's is what lets PoolDictionary find this pool from
        // the object's name.
        gObject.name = target.name;
        gObject.transform.parent = objectTransform;
        gObject.SetActive(false);
    }

    GameObject ExtractObjectFromPool()
    {
        if (objectTransform.childCount < 1)
        {
            AddCopyToPool(PoolObjectPrefab);
        }

        // Takes the first child whatever its active state and detaches it to the scene root.
        Transform child = objectTransform.GetChild(0);
        child.parent = null;
        return child.gameObject;
    }

    public class PoolLogicProcessor : MonoBehaviour
    {
        public Queue<Pair> pairs = new Queue<Pair>();

        /// <summary>
        /// Handles at most one queued return per frame, so a burst of returns drains over several
        /// frames.
        /// </summary>
        void Update()
        {
            if (pairs.Count > 0)
            {
                Pair p = pairs.Dequeue();
                Transform child = p.child.transform;
                                
                // Broadcasts "OnSpawnFromPool" before reparenting, then "OnDisable" and "OnEnable"
                // once the object is under the pool; the object is not deactivated here.
                p.child.BroadcastMessage("OnSpawnFromPool", SendMessageOptions.DontRequireReceiver);
                child.parent = p.parent;
                child.BroadcastMessage("OnDisable", SendMessageOptions.DontRequireReceiver);
                child.BroadcastMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
            }
        }

        public struct Pair
        {
            public Transform parent;
            public Transform child;

            public Pair(Transform parent, Transform child)
            {
                this.parent = parent;
                this.child = child;
            }
        }
    }
}
