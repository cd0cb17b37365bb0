/*
 * An empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class BookShelf : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
