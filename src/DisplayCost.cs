using UnityEngine;

/// <summary>
/// Holds a cost reference but does nothing with it.
/// </summary>
public class DisplayCost : MonoBehaviour {

	public DisplayLevelUnlock costHolder;

	// Use this for initialization
	void Start () {
	
	}
}
