/*
 * Shows a sign-in panel on the Logic channel when a Target notification names this GameObject, and
 * hides it when a Target names anything else. Hiddeen makes each change fire only once: a display
 * only while hidden, a hide only while shown. Both events carry DisplayNotSignedInID as their
 * channel.
 */
using UnityEngine;

public class FaceBookContext : LogicListener
{
	private bool Hiddeen = true;
	public string DisplaySignedinID;
	public string DisplayNotSignedInID;
    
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
		if (logicEvent ["Target"] == gameObject && Hiddeen == true) {
			Hiddeen = false;
			NotificationEvent ne = new NotificationEvent ("Display");
			ne ["Channel"] = DisplayNotSignedInID;
			AsyncRaiseLogicEvent (ne, "Logic");
		} 
        else if (logicEvent ["Target"] != gameObject && !Hiddeen) 
        {
            // The Hide is broadcast straight on the stream, while the Display goes through
            // AsyncRaiseLogicEvent.
            Hiddeen = true;
			NotificationEvent ne = new NotificationEvent ("Hide");
			ne["Channel"] = DisplayNotSignedInID;
			CustomEventStream.Instance.Broadcast (ne, "Logic");
		}
	}
}
