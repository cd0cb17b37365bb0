using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both Unity callbacks are empty, so this component does nothing.
/// </summary>
public class ScoreListener : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{}
	
	// Update is called once per frame
	void Update () 
	{}
}
