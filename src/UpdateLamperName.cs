/*
 * On a Target notification, shows the name of the targeted character slot in this object's UI
 * Text.
 */
using UnityEngine;
using Norlanor.Framework;
using UnityEngine.UI;


public class UpdateLamperName : LogicListener 
{
	UnityEngine.UI.Text text;

	// Use this for initialization
	void Start () 
	{
		text = GetComponent<UnityEngine.UI.Text>();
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
		// The Target value must be a GameObject; null or a different tag leaves the text
		// unchanged.
		GameObject target = (GameObject)logicEvent["Target"];
		if(target != null && target.tag == "CharacterSlot")
		{
			// Component name is the name of its GameObject, so this is the slot object's name.
			text.text = target.GetComponent<CharacterSelectionSlot>().name;
		}
	}
}
