/*
 * Refreshes a score TextMesh from the LamperScoreTracker on Baselamper.Instance whenever a
 * SetScore, AddScore or SubScore notification arrives on the Score event stream for its Channel.
 * It subscribes to the stream in OnEnable and unsubscribes in OnDisable rather than deriving from
 * LogicListener. Every handler ends in the Score setter, which does not use the assigned value.
 * Instead the setter shows the tracker's current score and plays the LerpScale bloop.
 */
using UnityEngine;

public class DisplayScore : MonoBehaviour
{
	public string Channel = "Score";

	private TextMesh tm;

	private TextMesh text
	{
		// Fetches the TextMesh on first use, so the setter works without an Awake step.
		get {
			if (tm == null)
				tm = GetComponent<TextMesh>();
			return tm;
		}
	}

	private LamperScoreTracker scoreComponent;

	public int Score
	{
		get {
			// The tracker is looked up once and cached, so Baselamper.Instance has to exist by the
			// first read.
			if (scoreComponent == null)
				scoreComponent = Baselamper.Instance.GetComponent<LamperScoreTracker>();
			return scoreComponent.Score;
		}
		set {
			text.text = (showPlus ? "+" : string.Empty) + Score.ToString();
			GetComponent<LerpScale>().Bloop();
		}
	}

	private Vector3 startScale;

	public bool showPlus;

	// Use this for initialization
	void OnEnable()
	{
		CustomEventStream.Instance.Subscribe(LogicEventHandler, "Score", true);
	}

	void OnDisable()
	{
		CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "Score");
	}

	public void LogicEventHandler(CustomEvent logicEvent)
	{
		string type = (string)logicEvent["Type"];
		switch (type)
		{
			case "Notification":
				HandleNotification(logicEvent);
				break;
		}
	}

	#region Notification Action Handling

	private void HandleNotification(CustomEvent logicEvent)
	{
		string noti = (string)logicEvent["Notification"];
		switch (noti)
		{
			case "SetScore":
				HandleSetScore(logicEvent);
				break;
			case "AddScore":
				HandleAddScore(logicEvent);
				break;
			case "SubScore":
				HandleSubtractScore(logicEvent);
				break;
		}
	}

	private void HandleSetScore(CustomEvent logicEvent)
	{
		// Figure out what channel it's for
		string thisChannel = string.Empty;

		// Check it has a channel
		if (logicEvent.ContainsKey("Channel"))
		{
			thisChannel = (string)logicEvent["Channel"];
		}

		// Filter for channel
		if (thisChannel == Channel || Channel == string.Empty)
		{
			Score = (int)logicEvent["SetScore"];
		}
	}

	private void HandleSubtractScore(CustomEvent logicEvent)
	{
		// Figure out what channel it's for
		string thisChannel = string.Empty;

		// Check it has a channel
		if (logicEvent.ContainsKey("Channel"))
		{
			thisChannel = (string)logicEvent["Channel"];
		}

		// Filter for channel
		if (thisChannel == Channel || Channel == string.Empty)
		{
			Score += (int)logicEvent["SubScore"];
		}
	}

	private void HandleAddScore(CustomEvent logicEvent)
	{
		// Figure out what channel it's for
		string thisChannel = string.Empty;

		// Check it has a channel
		if (logicEvent.ContainsKey("Channel"))
		{
			thisChannel = (string)logicEvent["Channel"];
		}

		// Filter for channel
		if (thisChannel == Channel || Channel == string.Empty)
		{
			Score += (int)logicEvent["AddScore"];
		}
	}
	#endregion

}
