/*
 * Initiate stores the destination under Next in PersistantData, then broadcasts a Start action
 * carrying the whole termination info on the Logic channel. terminationInfo must hold a string
 * under Destination.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingLogic : MonoBehaviour {
    protected bool isInitialized = false;

    public void Initiate(Dictionary<string, object> terminationInfo) {
        isInitialized = true; 
        PersistantData.Instance["Next"] = (string)terminationInfo["Destination"];
        CustomEvent ce = new CustomEvent();
        ce["Type"] = "Action";
        ce["Action"] = "Start";
        ce["Info"] = terminationInfo;
        CustomEventStream.Instance.Broadcast(ce, "Logic");
    }
}
