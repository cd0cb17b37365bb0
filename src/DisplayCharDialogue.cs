/*
 * Shows or hides the charID dialogue channel as targeting changes. A Target notification naming
 * this object raises Display, and one naming any other object raises Hide.
 */
using UnityEngine;

public class DisplayCharDialogue : LogicListener {

	/// <summary>
	/// Remembers the current state, so repeated Target notifications for an unchanged state send
	/// nothing.
	/// </summary>
	bool hidden = true;
	public string charID;

	public override void LogicEventHandler(CustomEvent logicEvent){
		var type = (string)logicEvent["Type"];
		switch (type) {
		case "Notification":
			HandleNotification(logicEvent);
			break;
		}
	}

	void HandleNotification(CustomEvent logicEvent){
		var notification = (string)logicEvent["Notification"];
		switch (notification) {
		case "Target":
			HandleTarget(logicEvent);
			break;
		}
	}
	
	void HandleTarget(CustomEvent logicEvent){
		if(logicEvent["Target"] == gameObject && hidden){
			hidden = false;
			NotificationEvent ne = new NotificationEvent("Display");
			ne["Channel"] = charID;
			AsyncRaiseLogicEvent(ne,"Logic");
		}
		else if(logicEvent["Target"] != gameObject && !hidden)
		{
			hidden = true;
			NotificationEvent ne = new NotificationEvent("Hide");
			ne["Channel"] = charID;
			AsyncRaiseLogicEvent(ne,"Logic");
		}
	}
}
