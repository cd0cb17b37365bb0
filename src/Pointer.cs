/*
 * Keeps one pooled copy of target as a child of this object. Spawn takes it from PoolDictionary by
 * target's name and places it at the local origin, and Return or ReturnTransform gives it back.
 */
using UnityEngine;

public class Pointer : MonoBehaviour {

    public GameObject target;
    private GameObject savedTarget;
    private Transform savedTransform;
    private string savedName;

    public void Spawn()
    {
        if (target != null)
        {
            savedTarget = PoolDictionary.Instance.InstantiateFromPool(target.name);
            savedName = savedTarget.name;
            savedTransform = savedTarget.transform;
            
            savedTransform.parent = transform;
            savedTransform.localPosition = Vector3.zero;
        }
    }

    public void Return()
    {
        if (savedTarget != null)
        {
            PoolDictionary.Instance.ReturnToPool(savedTarget);
        }
    }

    public void ReturnTransform()
    {
        // Uses the saved name and transform, so the pool queues the re-parenting for a later frame
        // instead of doing it at once.
        PoolDictionary.Instance.ReturnToPool(savedTransform, savedName);
    }
}
