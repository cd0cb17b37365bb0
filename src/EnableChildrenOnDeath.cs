/*
 * Keeps its direct children inactive from Awake until a Death notification arrives, then activates
 * them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableChildrenOnDeath : LogicListener {

	List<GameObject> children;

	void Awake()
	{
		Initiate ();
		children = ChildcareHelper.ReturnFirstLevelOfChildren (transform.gameObject);
		IShouldntHaveToBeDoingThis (false);
	}

	public override void LogicEventHandler (CustomEvent logicEvent)
	{
		// Checking for the key first means events without a Notification entry are skipped instead
		// of read.
		if (logicEvent.ContainsKey ("Notification") && (string)logicEvent ["Notification"] == "Death") {
			IShouldntHaveToBeDoingThis (true);
		}
	}

	void IShouldntHaveToBeDoingThis(bool active)
	{
		for(int i = 0; i<children.Count; i++)
		{
			children[i].SetActive (active);
		}
	}
}
