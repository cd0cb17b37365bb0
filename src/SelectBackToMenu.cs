/*
 * Returns to the main menu scene when the first entry of Options is chosen, or when a
 * BackButtonEvent arrives on BackButtonChannel. A choice also reports two flight_session_end
 * analytics events: the current character and the seconds since the level loaded. The back button
 * skips analytics. Both paths broadcast InsertScore, then a LoadScene request for MainMenuTarget,
 * which UpdateValues takes from the build settings.
 */
using System.Collections.Generic;

using UnityEngine;

public class SelectBackToMenu : MonoBehaviour, PlatformConversionUpdatable 
{
	public List<string>Options;
	
	public string MainMenuTarget;

	void OnChoiceMade(string Choice)
	{
		// Ignores case. Options must hold at least one entry, or indexing it throws.
		if (Choice.Equals (Options[0], System.StringComparison.OrdinalIgnoreCase))
		{
			AM.AnalysisEvent analysisEvent = new AM.AnalysisEvent("flight_session_end");
			analysisEvent.AddLayer("current_character");
			// A missing Character key is filled with the default before Get reads it, so the
			// report has a character layer.
			if(!PersistantData.ContainsKey("Character"))
			{
				PersistantData.Instance["Character"] = "LamperOriginal";
			}
			analysisEvent.AddLayer(PersistantData.Get<string>("Character"));
			AM.AnalysisManager.ReportDesign(analysisEvent);
			
			analysisEvent = new AM.AnalysisEvent("flight_session_end");
			analysisEvent.AddLayer("flight_session_duration");
			analysisEvent.Value = Time.timeSinceLevelLoad;
			AM.AnalysisManager.ReportDesign(analysisEvent);
			
			RaiseReturnToMainMenuEvents();
		}
	}
	
	private void RaiseReturnToMainMenuEvents()
	{
		// InsertScore goes out before the scene load request on LevelSwitch.
		NotificationEvent ne = new NotificationEvent("InsertScore");
		CustomEventStream.Instance.Broadcast(ne,"InsertScore");
		CustomEvent ce = new CustomEvent();
		ce["Type"] = "Notification";
		ce["Notification"] = "LoadScene";
		ce["LoadScene"] = MainMenuTarget;
		CustomEventStream.Instance.Broadcast(ce,"LevelSwitch");
	}
	
	
	public void HandleBackButtonNotification(CustomEvent ce)
	{
		if (ce.Contains("Notification", "BackButtonEvent"))
		{
			RaiseReturnToMainMenuEvents();
		}
	}
	
	public void OnEnable()
	{
		CustomEventStream.Instance.Subscribe(HandleBackButtonNotification, "BackButtonChannel");
	}
	
	public void OnDisable()
	{
		// Unsubscribes only while the stream still exists, so disabling during teardown skips it.
		if (CustomEventStream.Exists)
		{
			CustomEventStream.Instance.Unsubscribe(HandleBackButtonNotification, "BackButtonChannel");
		}
	}

	public void UpdateValues(BuildSettingsScriptableObject settings)
	{
		MainMenuTarget = settings.MainMenuScene.name;
	}
}
