using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the level creator's current difficulty every frame.
/// </summary>
public class DifficultyDebugText : MonoBehaviour {

	LevelCreator creator;
	Text text;

	// Use this for initialization
	void Start () 
	{
		// LevelCreator.instance must already be set when Start runs, or Update fails on a null
		// creator.
		creator = LevelCreator.instance;
		text = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		text.text = creator.Difficulty.ToString ();
	}
}
