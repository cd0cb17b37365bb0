/*
 * When the first option is chosen, makes sure a character is stored, defaulting to LamperOriginal.
 * It then reports flight_session_start with that character and loads the GamePlay scene.
 */
using System.Collections.Generic;

using UnityEngine;

public class SelectStart : MonoBehaviour
{
	public List<string>Options;
    
	private const string PerDataKeyIsSelected = "Character";
	private const string eventId = "flight_session_start";

    void OnChoiceMade(string Choice)
    {
        if (Choice.Equals(Options[0], System.StringComparison.OrdinalIgnoreCase))
        {
			PersistantData pd = PersistantData.Instance;
			// The default is written before the report, so Get finds the key.
			if(!PersistantData.ContainsKey(PerDataKeyIsSelected))
			{
				pd[PerDataKeyIsSelected] = "LamperOriginal";
			}


			AM.AnalysisEvent analysisEvent = new AM.AnalysisEvent(eventId);
			analysisEvent.AddLayer("current_character");
			analysisEvent.AddLayer(PersistantData.Get<string>(PerDataKeyIsSelected));
			AM.AnalysisManager.ReportDesign(analysisEvent);

            CommonEvents.Load("GamePlay");
        }
    }
}
