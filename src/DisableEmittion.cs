/*
 * At start, turns off EmittionEnabled on every LogicSpeaker found on this object and its active
 * children.
 */
using UnityEngine;

public class DisableEmittion : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		LogicSpeaker[] L_Speakers = GetComponentsInChildren<LogicSpeaker>();
		for(int i = 0,ii = L_Speakers.Length;i<ii;i++)
			L_Speakers[i].EmittionEnabled = false;

	}

}
