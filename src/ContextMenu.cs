using UnityEngine;

public class ContextMenu : LogicListener {
	
	public GameObject UIPrefab;
	public int ListenID;
	
	private GameObject UIObject;
	
	private float FadeInTime = 0.2f;
	private float FadeOutTime = 0.2f;
	
	private bool isDisplayed;
	
	private FadeAlpha[] faders;

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		string eventType = (string)logicEvent["Type"];
		switch(eventType)
		{
		case "Notification":
            HandleNotification(logicEvent);
			break;
		}
	}
	
	void HandleNotification(CustomEvent logicEvent)
	{
		string notifType = (string)logicEvent["Notification"];
		switch(notifType)
		{
		case "Display":
            HandleShow(logicEvent);
			break;

		case "Hide":
            HandleHide(logicEvent);
			break;
		}
	}

	/// <summary>
	/// The channel and ID checks here have empty bodies, so Show is never reached from an event.
	/// </summary>
	void HandleShow(CustomEvent logicEvent)
	{
		int tempListenID = 0;
		if (logicEvent.ContainsKey("Channel") && isDisplayed == false)
		{
		}

		if (tempListenID == ListenID)
		{
		}
	}

	void HandleHide(CustomEvent logicEvent)
	{
		int tempListenID = 0;

		if (logicEvent.ContainsKey("Channel") && isDisplayed == true)
		{
		}
		
		// A ListenID of 0 is meant to accept every channel.
		if (tempListenID != ListenID && ListenID == 0)//IF ListenID is 0, it listens for all calls
		{
		}
	}

	/// <summary>
	/// Displays the context window.
	/// </summary>
	private void Show()
	{
		isDisplayed = true;
		
		// Parented with worldPositionStays false so the prefab keeps its local layout under this
		// object.
		UIObject = Instantiate(UIPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		UIObject.transform.SetParent (transform, false);
		
		faders = UIObject.GetComponentsInChildren<FadeAlpha>();
		foreach (FadeAlpha fader in faders)
		{
			// Starting at zero makes the fade-in visible even if the prefab was authored opaque.
			fader.SetAlpha(0);
			fader.Fade(FadeInTime, 1.0f);
		}
		
	}

	/// <summary>
	/// Hides the context window.
	/// </summary>
	private void Hide()
	{
		isDisplayed = false;
		
		if (faders != null)
		{
			foreach (FadeAlpha fader in faders)
			{
				fader.Fade(FadeOutTime, 0.0f);
			}
			// Clearing faders makes a second Hide before the next Show do nothing.
			faders = null;
			
			// Destruction waits for the fade-out to finish.
			Destroy(UIObject, FadeOutTime);
		}
	}
}
