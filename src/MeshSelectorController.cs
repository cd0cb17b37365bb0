/*
 * At Start, sorts the object's direct children by tag into firefly and bounding lists and marks
 * only the firefly named LamperFollow as selected. Helpers then call Unselect or StopSelecting on
 * fireflies by name. Every Player-tagged child needs a FireFlyLogicListener.
 */
using System.Collections.Generic;
using UnityEngine;
using MidnightMayhem.Component;

public class MeshSelectorController : MonoBehaviour {
    public List<GameObject> fireflyObjects;
    public List<GameObject> boundingObjects;

    private void Start() {
        // Children are appended to whatever the lists already hold from the inspector, so a child
        // assigned there as well appears twice.
        List<GameObject> children = ChildcareHelper.ReturnFirstLevelOfChildren(gameObject);
        for (int i = 0; i < children.Count; i++) {
            if (children[i].tag == "Player") {
                fireflyObjects.Add(children[i]);
            } else if (children[i].tag == "LookAway") {
                boundingObjects.Add(children[i]);
            }
        }
        for (int i = 0; i < fireflyObjects.Count; i++) {
            fireflyObjects[i].GetComponent<FireFlyLogicListener>().selected = fireflyObjects[i].name == "LamperFollow";
        }
    }

    public void unselectAllOtherFireflies(string name) {
        for (int i = 0; i < fireflyObjects.Count; i++) {
            // Matching is by GameObject name, so every firefly sharing the given name is skipped.
            if (fireflyObjects[i].name != name) {
                fireflyObjects[i].GetComponent<FireFlyLogicListener>().Unselect();
            }
        }
    }

    public void stopSelectingAllFireflies() {
        for (int i = 0; i < fireflyObjects.Count; i++) {
            fireflyObjects[i].GetComponent<FireFlyLogicListener>().StopSelecting();
        }
    }

    public void stopSelectingAllOthers(string name) {
        for (int i = 0; i < fireflyObjects.Count; i++) {
            if (fireflyObjects[i].name != name) {
                fireflyObjects[i].GetComponent<FireFlyLogicListener>().StopSelecting();
            }
        }
    }
}
