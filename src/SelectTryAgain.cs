/*
 * Restarts play when the first option is chosen. It broadcasts InsertScore and reports two
 * flight_session_end analytics events: the current character and the seconds since the level
 * loaded. Then it asks LevelSwitch to load GamePlay.
 */
using System.Collections.Generic;

using UnityEngine;

public class SelectTryAgain : MonoBehaviour
{
    public List<string> Options;

    void OnChoiceMade(string Choice)
    {
		if (Choice.Equals(Options[0], System.StringComparison.OrdinalIgnoreCase)) {

			NotificationEvent ne = new NotificationEvent ("InsertScore");
			CustomEventStream.Instance.Broadcast (ne, "InsertScore");

			AM.AnalysisEvent analysisEvent = new AM.AnalysisEvent ("flight_session_end");
			analysisEvent.AddLayer ("current_character");
			if (!PersistantData.ContainsKey ("Character")) {
				PersistantData.Instance ["Character"] = "LamperOriginal";
			}
			analysisEvent.AddLayer (PersistantData.Get<string> ("Character"));
			AM.AnalysisManager.ReportDesign (analysisEvent);

			analysisEvent = new AM.AnalysisEvent ("flight_session_end");
			analysisEvent.AddLayer ("flight_session_duration");
			// Time.timeSinceLevelLoad is read just before the reload is requested, so it covers
			// the whole session in this scene.
			analysisEvent.Value = Time.timeSinceLevelLoad;
			AM.AnalysisManager.ReportDesign (analysisEvent);

			CustomEvent ce = new CustomEvent ();
			ce ["Type"] = "Notification";
			ce ["Notification"] = "LoadScene";
			ce ["LoadScene"] = "GamePlay";
			CustomEventStream.Instance.Broadcast(ce,"LevelSwitch");
		}
    }
}
