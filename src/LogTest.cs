using UnityEngine;

/// <summary>
/// A quick test to see how the logging system works.
/// 
/// Use the space, A, B, P, Y and T keys and the left mouse button to interact with the
/// logging system.
/// </summary>
public class LogTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Test logging to output
		if (Input.GetKeyDown("space")) {
			// GetKeyDown fires on the frame of the press only, so holding a key logs once.
			NorlanorLog.Instance.Log("space bar was pressed");
		}
		
		// Test logging with two arguments.
		if (Input.GetKeyDown("a")) {
			NorlanorLog.Instance.Log("Type check", "A key was pressed");
		}
		
		// Test logging through LogCharacter.
		if (Input.GetKeyDown("b")) {
			NorlanorLog.Instance.LogCharacter("name");
		}
		
		// Test logging an error.
		if (Input.GetMouseButtonDown(0)) {
			NorlanorLog.Instance.LogError("mouse was clicked");
		}
		
		// Test logging an exception.
		if (Input.GetKeyDown("p")) {
			// The exception is created and passed to the logger. It is never thrown.
			NorlanorLog.Instance.LogException(new System.Exception("This is an exception"));
		}
		
		// Switch scenes
		if (Input.GetKeyDown("y")) {
			// Scenes are loaded by build index, so indices 0 and 1 must exist in the build
			// settings.
			Application.LoadLevel(0);
		}
		if (Input.GetKeyDown("t")) {
			Application.LoadLevel(1);
		}
	}
}
