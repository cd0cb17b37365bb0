/*
 * At start, writes the Cost of the first SelectContinue found under this object's root into this
 * TextMesh.
 */
using UnityEngine;

public class DisplayCoinRequiredToContinue : MonoBehaviour {

	SelectContinue continueScript;
	TextMesh text;

	// Use this for initialization
	void Start () {
		continueScript = transform.root.GetComponentInChildren<SelectContinue> ();
		text = GetComponent<TextMesh> ();
		text.text = continueScript.Cost.ToString();	
	}	
}
