/*
 * On a Target notification, writes the CoinsToUnlock of the CharacterSelectionSlot on LamperObject
 * into this object's TextMesh.
 */
using UnityEngine;
using Norlanor.Framework;


public class UpdateLamperCost : LogicListener 
{


	
	// Use this for initialization
	void Start () 
	{
	
	}

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		string Type = (string)logicEvent["Type"];
		switch(Type)
		{
		case "Notification":
			HandleNotification(logicEvent);
			break;
		}
	}

	private void HandleNotification(CustomEvent logicEvent)
	{
		string Notification = (string)logicEvent["Notification"];
		switch (Notification)
		{


		case "Target":
			HandleTarget(logicEvent);
			break;
		}
	}
		

	private void HandleTarget(CustomEvent logicEvent)
	{
		// Reads the LamperObject field, not the event's Target, and does nothing unless it is
		// tagged CharacterSlot.
		if(LamperObject != null && LamperObject.tag == "CharacterSlot")
		{
			TextMesh thisText = GetComponent<TextMesh>();
			thisText.text = LamperObject.GetComponent<CharacterSelectionSlot>().CoinsToUnlock.ToString();
		}
	}
	public GameObject LamperObject;

}
