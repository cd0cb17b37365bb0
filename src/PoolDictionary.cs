/*
 * Maps prefab names to their pool components so that code can take and return pooled objects by
 * name. Pools register from their own Awake into a static dictionary, because this singleton's
 * poolDictionary may not exist yet. Each take or return first merges those pending entries into
 * the instance dictionary. Pooled copies keep their prefab's name, so an object's name is enough
 * to find its pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class PoolDictionary : MonoBehaviour {
    
    private static PoolDictionary instance;
    public PoolLogicListener[] InitialPoolObjects;

    public Dictionary<string, PoolLogicListener> poolDictionary;

    private static Dictionary<string, PoolLogicListener> StaticPoolDictionary;

    public static PoolDictionary Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Reads poolDictionary directly without merging pending static registrations, so a pool
    /// registered since the last take or return gives null here.
    /// </summary>
    public PoolLogicListener this[string name]
    {
        get
        {
            if (poolDictionary.ContainsKey(name))
            {
                return poolDictionary[name];
            }
            return null;
        }
    }

    void Awake()
    {
        // Only the first instance is kept and survives scene loads; a later one removes just this
        // component and leaves its GameObject in place.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
            DontDestroyOnLoad(gameObject);
            poolDictionary = new Dictionary<string, PoolLogicListener>();
        }
        else
        {
            Destroy(this);
        }
    }

    public void RegisterNewPool(PoolLogicListener pool, bool OverwriteKey = false)
    {
        // Without OverwriteKey, the first pool registered under a prefab name keeps that name.
        if (OverwriteKey || !poolDictionary.ContainsKey(pool.PoolObjectPrefab.name))
        {
            poolDictionary[pool.PoolObjectPrefab.name] = pool;
        }
    }

    public static void StaticRegisterNewPool(PoolLogicListener pool)
    {
        if(StaticPoolDictionary == null)
        {
            // Created on first use, because pools may register before any PoolDictionary exists.
            StaticPoolDictionary = new Dictionary<string, PoolLogicListener>();
        }
        StaticPoolDictionary[pool.PoolObjectPrefab.name] = pool;
    }

    /// <summary>
    /// Requires at least one pool to have registered statically, otherwise StaticPoolDictionary is
    /// null. Clearing after the merge ensures each pool is added only once. A name already present,
    /// as after a scene reload, is taken over by the newly registered pool.
    /// </summary>
    void CheckStaticPoolDictionary()
    {
        if (StaticPoolDictionary.Count > 0)
        {
            foreach (KeyValuePair<string, PoolLogicListener> Pool in StaticPoolDictionary)
            {
                poolDictionary[Pool.Key] = Pool.Value;
            }
            StaticPoolDictionary.Clear();
        }
    }

    public void ReturnToPool(GameObject gObject)
    {
        if (gObject != null)
        {
            CheckStaticPoolDictionary();
            // Looks up by the object's current name; a renamed object, or one whose name matches
            // no pool, is ignored and stays where it is.
            if (poolDictionary.ContainsKey(gObject.name))
            {
                poolDictionary[gObject.name].ReturnToPool(gObject);
            }
        }
    }

    public void ReturnToPool(GameObject gObject, string name)
    {
        if (gObject != null)
        {
            CheckStaticPoolDictionary();
            if (poolDictionary.ContainsKey(name))
            {
                poolDictionary[name].ReturnToPool(gObject);
            }
        }
    }

    public void ReturnToPool(Transform objectTransform, string name)
    {
        if (objectTransform != null)
        {
            CheckStaticPoolDictionary();
            if (poolDictionary.ContainsKey(name))
            {
                // Transform returns go through the pool's deferred path, which its processor
                // completes one per frame.
                poolDictionary[name].ReturnToPool(objectTransform);
            }
        }
    }

    public GameObject InstantiateFromPool(string ObjectName)
    {
        return InstantiateFromPool(ObjectName, null, null);
    }

    public GameObject InstantiateFromPool(string ObjectName, Vector3? position, Quaternion? rotation)
    {
        CheckStaticPoolDictionary();
        // An unregistered name throws KeyNotFoundException from the dictionary indexer. A null
        // position or rotation leaves the object's existing value.
        return poolDictionary[ObjectName].InstantiateFromThisPool(position, rotation);
    }

    public GameObject InstantiateFromPool(string ObjectName, Vector3 position, Vector3 eulerAngles)
    {
        // Converts Euler angles in degrees to a rotation before taking the object.
        return InstantiateFromPool(ObjectName, position, Quaternion.Euler(eulerAngles));
    }

    public GameObject InstantiateFromPool(GameObject gObject, bool AddPoolIfNonExistant = true)
    {
        if (gObject != null)
        {
            // Goes by the given object's name, so a prefab and any copy with the same name select
            // the same pool; null returns null.
            return InstantiateFromPool(gObject.name);
        }
        return null;
    }

    public GameObject InstantiateFromPool(GameObject gObject, Vector3 position, Quaternion rotation, bool AddPoolIfNonExistant = true)
    {
        if (gObject != null)
        {
            return InstantiateFromPool(gObject.name, position, rotation);
        }
        return null;
    }
    
    public GameObject InstantiateFromPool(GameObject gObject, Vector3 position, Vector3 eulerAngles, bool AddPoolIfNonExistant = true)
    {
        if (gObject != null)
        {
            return InstantiateFromPool(gObject.name, position, eulerAngles);
        }
        return null;
    }
}
