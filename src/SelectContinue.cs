/*
 * When the first option is chosen, broadcasts a Continue notification on the Main channel carrying
 * the continue cost. Then it reports that cost as a continue_flight_session analytics value. Cost
 * is computed again from LevelCreator.TotalChunksPassed on each read.
 */
using System.Collections.Generic;

using UnityEngine;

public class SelectContinue : MonoBehaviour {

	public List<string>Options;

	public int Cost
	{
		get
		{
			return G2U_GetContinueCost.GetContinueCost(LevelCreator.TotalChunksPassed);
		}
	}

	public AudioClip NotEnoughCoins;

	void OnChoiceMade(string Choice)
	{
		if (Choice.Equals (Options[0], System.StringComparison.OrdinalIgnoreCase))
		{
			CustomEvent ce = new CustomEvent();
			ce["Type"] = "Notification";
			ce["Notification"] = "Continue";
			ce["Continue"] = Cost;
			CustomEventStream.Instance.Broadcast(ce, "Main");

			AM.AnalysisEvent analysisEvent = new AM.AnalysisEvent("continue_flight_session");
			analysisEvent.Value = Cost;
			AM.AnalysisManager.ReportDesign(analysisEvent);
		}
	}

}
