/*
 * Broadcasts a "FadeInChoices" action on the "Logic" stream when the first configured option is
 * selected, but only while this component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectChooseDifficulty : SelectListener
{
	
	public List<string> Options;
	
	void Start ()
	{
		
	}	
	
	public override void Select(string Option)
	{
		if (enabled && Option == Options[0])
		{
			LaunchChoiceScreen();
				
		}
	}

    private void LaunchChoiceScreen()
    {
        ActionEvent AE = new ActionEvent();
        AE["Action"] = "FadeInChoices";
        CustomEventStream.Instance.Broadcast(AE, "Logic");
    }
}
