/*
 * Loads the scene named "Tutorial" one second after Start.
 */
using UnityEngine;

public class TutorialTransition : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("LoadTutorial", 1);
	}

    public void LoadTutorial()
    {
        Application.LoadLevel("Tutorial");
    }

}
