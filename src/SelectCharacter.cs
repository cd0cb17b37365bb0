/*
 * When the first configured option is selected, broadcasts a "Selected" notification carrying this
 * game object on the "Logic" stream.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectCharacter : SelectListener
{	
	public List<string> Options;
		
	public override void Select(string Option)
	{
		
		if(Option == Options[0])
		{
			NotificationEvent CharacterSelectedEvent = new NotificationEvent("Selected");
			CharacterSelectedEvent["Selected"] = gameObject;
			CustomEventStream.Instance.Broadcast(CharacterSelectedEvent, "Logic");
		}
				
	}

}
