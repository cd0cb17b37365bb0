using UnityEngine;

/// <summary>
/// Holds no behaviour; it exists only as an attachable component.
/// </summary>
public class SelectFacebook : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
