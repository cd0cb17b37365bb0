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
	/// The Display's channel, sent as a string or an int, is read as a number; ListenID 0 takes
	/// every channel.
	/// </summary>
	void HandleShow(CustomEvent logicEvent)
	{
		int tempListenID = 0;
		if (logicEvent.ContainsKey("Channel") && isDisplayed == false)
		{
			int.TryParse(logicEvent["Channel"].ToString(), out tempListenID);
			if (tempListenID == ListenID || ListenID == 0)
			{
				Show();
			}
		}
	}

	void HandleHide(CustomEvent logicEvent)
	{
		int tempListenID = 0;

		if (logicEvent.ContainsKey("Channel") && isDisplayed == true)
		{
			int.TryParse(logicEvent["Channel"].ToString(), out tempListenID);
			if (tempListenID == ListenID || ListenID == 0)//IF ListenID is 0, it listens for all calls
			{
				Hide();
			}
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
		UIObject = Instantiate(UIPrefab, Vector3.zero, Quaternion.identity);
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
