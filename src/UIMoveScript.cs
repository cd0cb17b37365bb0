/*
 * Slides a UI object between two local positions, each offset from where it sits at Awake, in
 * answer to logic events. A Display notification moves it to the end position and Hide moves it
 * back to the start. Each move runs in a half-second coroutine. Events are matched by their
 * Channel value against ListenID, and an empty ListenID accepts every event.
 */
using UnityEngine;
using System.Collections;
using Norlanor.Framework;

public class UIMoveScript : Norlanor.Framework.Base 
{
	public string ListenID;
	public Vector3 StartPositionOffset;
	public Vector3 EndPositionOffset;
	public bool ContinueFromLocation = true;
	Vector3 EndPosition;
	Vector3 StartPosition;
	float timeToComplete = 0.5f;
    protected override void OnStart()
    {
    }

	protected override void OnAwake () 
	{
		EndPosition = LocalPosition + EndPositionOffset;
		StartPosition = LocalPosition + StartPositionOffset;
		// The object begins at the start position, so a zero StartPositionOffset leaves it where
		// it was placed.
		LocalPosition = StartPosition;
	}
	
	protected override System.Collections.Generic.IEnumerable<Channel> Channels 
	{
		get
		{
			return new Channel[]
			{ 
				new Channel(LogicEventHandler,"Logic")
			};
		}
	}
	
	public void LogicEventHandler(CustomEvent logicEvent)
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
		string notification = (string)logicEvent["Notification"];
		switch (notification)
		{
			case "Display":
				MoveToEnd(logicEvent);
				break;
			case "Hide":
				MoveToStart(logicEvent);
				break;
		}
	}

	public void MoveToStart(CustomEvent logicEvent)
	{
		string Channel = string.Empty;
		if(logicEvent.ContainsKey("Channel"))
			Channel = (string)logicEvent["Channel"];
		if(Channel == ListenID || ListenID == string.Empty)
		{
			// When false, the object first snaps to the opposite end so every move covers the full
			// distance; when true, it moves from wherever it is, even mid-slide.
			if(!ContinueFromLocation)
				LocalPosition = EndPosition;
			StartCoroutine(MoveUI(StartPosition));
		}
	}

	public void MoveToEnd(CustomEvent logicEvent)
	{
		string Channel = string.Empty;
		if(logicEvent.ContainsKey("Channel"))
			Channel = (string)logicEvent["Channel"];
		if(Channel == ListenID || ListenID == string.Empty)
		{
			if(!ContinueFromLocation)
				LocalPosition = StartPosition;
			StartCoroutine(MoveUI(EndPosition));
		}
	}

	IEnumerator MoveUI(Vector3 MoveTo)
	{
		Vector3 start = LocalPosition;
		float elapsedTime = 0;
		while(elapsedTime < timeToComplete)
		{
			// Interpolates by elapsed fraction; 0.25 s into the 0.5 s move puts it halfway.
			LocalPosition = Vector3.Lerp(start, MoveTo, (elapsedTime/ timeToComplete));
			elapsedTime += Time.deltaTime;
			yield return null;	
		}

		// The loop ends before the fraction reaches 1, so this sets the exact final position.
		LocalPosition = MoveTo;
	}
}
