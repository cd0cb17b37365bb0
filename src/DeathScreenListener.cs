/*
 * Handles logic events by type: only a Notification event whose Notification value is DeathScreen
 * reaches HandleDeathScreen, and every other event is passed over.
 */
using UnityEngine;

public class DeathScreenListener : LogicListener
{
	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		string type = (string)logicEvent["Type"];
		switch (type)
		{
			case "Notification":
				HandleNotification(logicEvent);
				break;
		}
	}

	private void HandleNotification(CustomEvent logicEvent)
	{
		string noti = (string)logicEvent["Notification"];
		switch (noti)
		{
			case "DeathScreen":
				HandleDeathScreen(logicEvent);
				break;
		}
	}

	private void HandleDeathScreen(CustomEvent logicEvent)
	{

	}
}
