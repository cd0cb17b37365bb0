/*
 * Shows the chosen difficulty on this object's TextMesh, as a fixed prefix followed by the number
 * from a DifficultyChosen notification.
 */
using UnityEngine;
using Norlanor.Framework;


public class UpdateDifficultyText : LogicListener 
{
	TextMesh meshText;

	public TextMesh MeshText
	{
		get
		{
			if(meshText == null)
			{
				meshText = GetComponent<TextMesh>();
			}
			return meshText;
		}
	}

	string OriginalText = "Difficulty selected: ";

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		
		string Type = (string)logicEvent["Type"];
		if(Type == "Notification" && (string)logicEvent["Notification"] == "DifficultyChosen" && 
			logicEvent.ContainsKey("DifficultyChosen"))
		{
            // The value must be a boxed int; 2 shows "Difficulty selected: 2".
            UpdateText((int)logicEvent["DifficultyChosen"]);
		}
	}
	
	public void UpdateText(int difficulty)
	{
        MeshText.text = OriginalText + difficulty.ToString();
	}
}
