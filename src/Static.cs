/*
 * Merges the meshes under this object for static batching when the scene starts.
 */
using UnityEngine;

public class Static : MonoBehaviour {
	
	void Start () {
        StaticBatchingUtility.Combine(gameObject);
	}
}
