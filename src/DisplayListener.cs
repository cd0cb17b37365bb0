/*
 * Fades sets of FadeRenderers in and out in answer to Display and Hide notifications, listening on
 * the UI channel by default. OnEnable gathers the child renderers and sets each to shown or hidden
 * according to VisibleAtStartup. The notification handlers filter by ListenID and call Display,
 * and ReverseDisplay swaps the two meanings. When an event carries a Time, each renderer is faded
 * back the other way after that many seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisplayListener : LogicListener
{
	public bool VisibleAtStartup;

	public FadeRenderer[] DisplayTargets;

	public string ListenID;

	public bool ReverseDisplay;

	private float fadeInDuration = 0.5f;
	private float fadeOutDuration = 0.2f;

	public bool DisplayAllChildren = true;
	public bool HideAllChildren = true;

	public FadeRenderer[] ChildAnim = new FadeRenderer[0];

	public bool HideIfOtherVisible = true;

	public bool DeactivateChildren;

	public override string DefaultChannel
	{
		get { return "UI"; }
	}

	void OnEnable()
	{

		if (DisplayAllChildren || HideAllChildren)
		{
			// GetComponentsInChildren also returns a FadeRenderer on this object itself, and the
			// list it finds replaces any ChildAnim set in the inspector.
			ChildAnim = GetComponentsInChildren<FadeRenderer>();
		}


		if (VisibleAtStartup)
		{
			if (DisplayAllChildren)
			{
				for (int i = 0; i < ChildAnim.Length; ++i)
				{
					ChildAnim[i].Fade(0, 1, 0);
				}
			}

			foreach (FadeRenderer i in DisplayTargets)
			{
				i.Fade(0, 1, 0);
			}
		}
		else
		{
			if (DisplayAllChildren)
			{
				for (int i = 0; i < ChildAnim.Length; ++i)
				{
					ChildAnim[i].Fade(0, 0, 0);
				}
			}

			foreach (FadeRenderer i in DisplayTargets)
			{
				i.Fade(0, 0, 0);
			}
		}

		if (DeactivateChildren)
		{
			ChildcareHelper.SleepFirstLevelOfChildren(gameObject, true);
		}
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
			case "Display":
				if (!ReverseDisplay)
				{
					HandleDisplay(logicEvent);
					break;
				}
				// Or Fall through if in reverse mode
				HandleHide(logicEvent);

				break;
			case "Hide":
				if (!ReverseDisplay)
				{
					HandleHide(logicEvent);
					break;
				}
				// Or Fall through if in reverse mode
				HandleDisplay(logicEvent);

				break;
		}
	}

	private void HandleDisplay(CustomEvent logicEvent)
	{
		// figure out what channel it's for
		string channel = string.Empty;

		float time = 0;

		if (logicEvent.ContainsKey("Channel"))
		{
			channel = (string)logicEvent["Channel"];
		}

		if (logicEvent.ContainsKey("Time"))
		{
			// The value is unboxed with a float cast, so senders have to store a float under Time.
			time = (float)logicEvent["Time"];
		}
		
		// filter for the channel
		bool filtered = channel == ListenID || ListenID == string.Empty;
		// With HideIfOtherVisible, a Display aimed at another ListenID hides this one with no
		// timed reversal. For example, a listener with ListenID Pause hides when Display arrives
		// for channel Shop.
		if(HideIfOtherVisible)
		{ 
			Display(filtered, filtered ? time : 0);
		}
		else if (filtered)
		{
			Display(true, time);
		}
	}

	private void HandleHide(CustomEvent logicEvent)
	{
		// figure out what channel it's for
		string channel = string.Empty;

		if (logicEvent.ContainsKey("Channel"))
		{
			channel = (string)logicEvent["Channel"];
		}

		// filter for the channel
		if (channel == ListenID || ListenID == string.Empty)
		{
			Display(false);
		}
	}
	
	IEnumerator FadeAfterWait(FadeRenderer fr, float waitTime, bool show)
	{
		yield return new WaitForSeconds(waitTime);
		fr.Fade(waitTime, show ? 1 : 0, 0);
	}

	private void Display(bool show = true, float time = 0)
	{
		if (DeactivateChildren)
		{
			// SleepFirstLevelOfChildren gets the inverse of show, so hiding passes true, as
			// OnEnable does.
			ChildcareHelper.SleepFirstLevelOfChildren(gameObject, !show);
		}

		if (DisplayAllChildren)
		{
			for (int i = 0; i < ChildAnim.Length; ++i)
			{
				ChildAnim[i].Fade(show ? fadeInDuration : fadeOutDuration, show ? 1 : 0, 0);
				
				// Only shows coming from HandleDisplay carry a positive time, so a timed reversal
				// always hides the renderers again after time seconds.
				if (time > 0)
				{
					StartCoroutine(FadeAfterWait(ChildAnim[i], time, !show));
				}
			}
		}

		foreach (FadeRenderer i in DisplayTargets)
		{
			i.Fade(show ? fadeInDuration : fadeOutDuration, show ? 1 : 0, 0);
			
			if (time > 0)
			{
				StartCoroutine(FadeAfterWait(i, time, !show));
			}
		}
	}
}
