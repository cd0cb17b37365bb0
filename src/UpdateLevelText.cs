/*
 * Shows the chosen level name on this object's TextMesh after a fixed prefix, taken from a
 * StartLevelType notification.
 */
using UnityEngine;
using Norlanor.Framework;


public class UpdateLevelText : LogicListener 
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

	string OriginalText = "Level selected: ";

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		
		string Type = (string)logicEvent["Type"];
		if(Type == "Notification" && (string)logicEvent["Notification"] == "StartLevelType" && 
			logicEvent.ContainsKey("StartLevelType"))
		{
			// The value must be a string; "Forest" shows "Level selected: Forest".
			UpdateText((string)logicEvent["StartLevelType"]);
		}
	}
	
	public void UpdateText(string nameOfLevel)
	{
		MeshText.text = OriginalText + nameOfLevel;
	}
}
