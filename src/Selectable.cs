/*
 * Calls the overridable Select when a Select notification names this GameObject in its Select
 * entry; other events are ignored. The Select value is cast to GameObject, so it must hold one or
 * null.
 */
using UnityEngine;

public class Selectable : LogicListener
{
	public virtual void Select()
	{}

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
		case "Select":
			HandleSelect(logicEvent);
			break;
		}	
	}

	private void HandleSelect(CustomEvent logicEvent)
	{
		GameObject selectedCard = (GameObject)logicEvent["Select"];
        if (selectedCard == gameObject)
        {
            Select();
        }
	}
}
