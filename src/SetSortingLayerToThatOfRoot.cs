/*
 * At Awake, copies the sorting layer of parent's renderer, if it has one, onto this renderer.
 */
using UnityEngine;
public class SetSortingLayerToThatOfRoot : MonoBehaviour {
    public GameObject parent;
    private void Awake() {
        Renderer parentRend = parent.gameObject.GetComponent<Renderer>();
        if (parentRend != null) {
            GetComponent<Renderer>().sortingLayerID = parentRend.sortingLayerID;
        }
    }
}
