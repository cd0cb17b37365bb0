/*
 * Keeps this object's direct children asleep except while the game is paused. They are put to
 * sleep at start, woken when a Pause notification arrives on the pause channel, and put back to
 * sleep on Resume.
 */
using UnityEngine;
using System.Collections;
using Norlanor.Framework;
public class PauseActivated : Norlanor.Framework.Base {
	protected override System.Collections.Generic.IEnumerable<Norlanor.Framework.Base.Channel> Channels {
		get {
			return new Channel[]{
				new Channel(CustomEventHandler, PauseManager.PauseResumeChannel)
			};
		}
	}
	
	protected override void OnStart () {
		ChildcareHelper.SleepFirstLevelOfChildren(gameObject, true);
	}
	
	protected override void OnAwake ()
	{

	}
	
	public void CustomEventHandler(CustomEvent logicEvent)
	{
		// Events without a Notification key, or carrying any other notification value, leave the
		// children unchanged.
		if(logicEvent.ContainsKey("Notification"))
		{
			string notification = (string)logicEvent["Notification"];
			
			switch (notification)
			{
				case PauseManager.PauseValue:

					ChildcareHelper.SleepFirstLevelOfChildren(gameObject, false);
					
					break;
					
					
					
				case PauseManager.ResumeValue:
					
					ChildcareHelper.SleepFirstLevelOfChildren(gameObject, true);

					break;
			}
		}
	}

}
