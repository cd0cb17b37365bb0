/*
 * Shows a message panel on the Logic channel while this GameObject is targeted and fills it with
 * the player's coin count. Start sends one UpdateMessage at once. Each time the object becomes the
 * target while hidden, a Display and a fresh UpdateMessage follow. A Target naming another object
 * hides the panel, once.
 */
using UnityEngine;

public class RevealMessage : LogicListener 
{
	private bool Hiddeen = true;
	public string ID;

	void Start()
	{
		NotificationEvent ne = new NotificationEvent ("UpdateMessage");
		ne ["Channel"] = ID;
		ne ["UpdateMessage"] = PlayerData.GetCoinCount().ToString();
		AsyncRaiseLogicEvent (ne, "Logic");
	}

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		switch ((string)logicEvent["Type"]) 
		{
		case "Notification":
			HandleNotification(logicEvent);
			break;
		}
	}
			
	private void HandleNotification(CustomEvent logicEvent)
	{
		switch ((string)logicEvent["Notification"]) 
		{
		case "Target":
			HandleTarget(logicEvent);
			break;
		}	
	}

	private void HandleTarget(CustomEvent logicEvent)
	{
		// The Display is raised before the UpdateMessage, so the coin text is sent after the
		// request to show, with the count read at that moment.
		if (this != null && logicEvent ["Target"] == gameObject && Hiddeen == true) 
        {
            Hiddeen = false;
			NotificationEvent ne = new NotificationEvent ("Display");
			ne ["Channel"] = ID;
			AsyncRaiseLogicEvent (ne, "Logic");

			ne = new NotificationEvent ("UpdateMessage");
			ne ["Channel"] = ID;
			ne ["UpdateMessage"] = PlayerData.GetCoinCount().ToString();
			AsyncRaiseLogicEvent (ne, "Logic");
		}
        else if (this != null && logicEvent ["Target"] != gameObject && !Hiddeen) 
        {
            Hiddeen = true;
			NotificationEvent ne = new NotificationEvent ("Hide");
			ne["Channel"] = ID;
			CustomEventStream.Instance.Broadcast (ne, "Logic");
		}
	}
}
