using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles changing the displayed message on a text component.
/// 
/// Events Emitted:
/// none
/// 
/// Events Listened For:
/// UpdateMessage: updates the text on the component.
/// 
/// </summary>
public class DisplayMessage : LogicListener
{
	/// <summary>
	/// An empty Channel accepts every message.
	/// </summary>
	public string Channel;

	private Text text;

	// Use this for initialization
	void Awake()
	{
		Initiate();
		text = GetComponent<Text>();
	}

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
			case "UpdateMessage":
				HandleUpdateMessage(logicEvent);
				break;
		}
	}

	private void HandleUpdateMessage(CustomEvent logicEvent)
	{
		string channel = string.Empty;
		if (logicEvent.ContainsKey("Channel"))
		{
			channel = (string)logicEvent["Channel"];
		}

		if(channel == Channel || Channel == string.Empty)
		{ 
			// Requires an UpdateMessage string. The value is shown as given.
			string msg = (string)logicEvent["UpdateMessage"];
			text.text = msg;
		}
	}
}
