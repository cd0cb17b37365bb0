/*
 * Holds a left and a right GameObject as a pair. The constructor sets both, and the Left and Right
 * properties can replace either one.
 */
using UnityEngine;

public class DiveGUIObject {
	
	
	GameObject right;
	GameObject left;
	
	public DiveGUIObject (GameObject left, GameObject right) {
		this.right = right;
		this.left = left;
	}
	
	public GameObject Left {
		get {
			return left;
		}
		set {
			left = value;
		}
		
	}
	
	public GameObject Right {
		get {
			return right;
		}
		set {
			right = value;
		}
		
	}
	
}
