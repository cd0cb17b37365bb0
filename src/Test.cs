using UnityEngine;
using AM;

public class Test : MonoBehaviour {

    // Update is called once per frame
    void Update () {
        // Logs every frame. It throws if no camera is tagged MainCamera, because Camera.main is
        // then null.
        Debug.Log(Camera.main.fieldOfView);
    }
}
