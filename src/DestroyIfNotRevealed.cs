/*
 * At start, if PlayerData reports this object's name as not revealed, every collider and renderer
 * on the object and its children is disabled. The object stays in the scene but is hidden and
 * cannot be hit.
 */
using UnityEngine;

public class DestroyIfNotRevealed : MonoBehaviour {
	void Start () {
	    if (!PlayerData.isLamperRevealed(gameObject.name)) {
        Collider[] colliders = GetComponentsInChildren<Collider>();
	        for (int i = 0, iLen = colliders.Length; i < iLen; i++) {
            colliders[i].enabled = false;
          }

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
          for (int i = 0, iLen = renderers.Length; i < iLen; i++) {
            renderers[i].enabled = false;
          }
	    }
	}
}
