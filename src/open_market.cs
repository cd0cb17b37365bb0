/*
 * On scene start, opens an app store listing, then quits the application.
 */
using UnityEngine;

public class open_market : MonoBehaviour {

	void Start () {
        Application.OpenURL("market://details?id=com.norlanorinteractive.LamperVRCardboard");
        Application.Quit();
    }
}
