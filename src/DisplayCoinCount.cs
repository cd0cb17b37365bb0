/*
 * Shows the player's coin count in a UI Text. It sets the count at start and refreshes it whenever
 * a SelectedCharacter notification arrives.
 */
using UnityEngine.UI;
using UnityEngine;

public class DisplayCoinCount : LogicListener {

	Text text;
	// Use this for initialization
	void Start () {
		// HandleSelect writes through this field, so a notification handled before Start would
		// find it unset.
		text = GetComponent<Text> ();
		text.text = PlayerData.GetCoinCount ().ToString ();
	}
	
	public override void LogicEventHandler (CustomEvent logicEvent)
	{
		var type = (string)logicEvent["Type"];

		switch (type) {
		case "Notification":
			HandleNotification(logicEvent);
			break;
		}
	}

	void HandleNotification (CustomEvent logicEvent)
	{
		var notification = (string)logicEvent["Notification"];
		
		switch (notification) {
		case "SelectedCharacter":
			HandleSelect(logicEvent);
			break;
		}
	}

	void HandleSelect(CustomEvent logicEvent){
		text.text = PlayerData.GetCoinCount().ToString();
	}

}
