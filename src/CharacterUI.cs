/*
 * Shows or hides the character selection UI as the cursor target moves onto or off objects tagged
 * CharacterSlot. It broadcasts Display or Hide on the Logic stream and fires FadeIn or FadeOut on
 * every child Animator. The fadeIn flag makes this edge-triggered, so moving between two slots, or
 * between two non-slot targets, sends nothing.
 */
using UnityEngine;

public class CharacterUI : LogicListener {

	private bool fadeIn;//Store whether the UI is in One or not
	private Animator[] animators;

	void Awake()
	{
		Initiate();
		animators = GetComponentsInChildren<Animator>();
	}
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
		case "Target":
			HandleTarget(logicEvent);
			break;
		}
	}

	void HandleTarget(CustomEvent logicEvent)
	{
		// A null target means the cursor points at nothing, which also hides the UI if it is
		// shown.
		GameObject target = (GameObject)logicEvent["Target"];
		
		if (target != null)
		{
			if (target.tag == "CharacterSlot" && !fadeIn)
			{
				//Manually Show our character selection UI 
				fadeIn = true;
				NotificationEvent ne = new NotificationEvent("Display");
				CustomEventStream.Instance.Broadcast(ne,"Logic"); 

				for(int i = 0; i < animators.Length; ++i)
				{
					animators[i].SetTrigger("FadeIn");
				}

			}
			else if (target.tag != "CharacterSlot" && fadeIn)
			{
				//Manually Hide 
				fadeIn = false;
				NotificationEvent ne = new NotificationEvent("Hide");
				CustomEventStream.Instance.Broadcast(ne,"Logic"); 

				for(int i = 0; i < animators.Length; ++i)
				{
					animators[i].SetTrigger("FadeOut");
				}
			}
		}
		else if (fadeIn)
		{
			//Manually Hide 
			NotificationEvent ne = new NotificationEvent("Hide");
			CustomEventStream.Instance.Broadcast(ne,"Logic"); 
			fadeIn = false;

			for(int i = 0; i < animators.Length; ++i)
			{
				animators[i].SetTrigger("FadeOut");
			}

		}
	}
}
