/*
 * Drives a FadeRenderer overlay from Action events on the Fade channel and starts scene changes
 * through the LevelLoader channel. Initiate sets the overlay's alpha to 1, then fades it to 0
 * after FadeInDelay. FadeOut fades it to 1 and, after FadeTime plus FadeOutDelay, asks the loader
 * to load the event's Destination.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FadeStartListener : LogicListener
{
	public float FadeInDelay;
	public float FadeOutDelay;

	private FadeRenderer alph;

	public float FadeTime = 1.0f;

	public SpriteRenderer SpriteRendererTarget;

	public override string DefaultChannel
	{
		get { return "Fade"; }
	}

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		string type = (string)logicEvent["Type"];
		switch (type)
		{
			case "Action":
				HandleAction(logicEvent);
				break;
		}
	}

	private FadeRenderer Alph
	{
		get
		{
			if (alph == null)
				alph = GetComponent<FadeRenderer>();
			return alph;
		}
	}

	public override void Initiate()
	{
		base.Initiate();
		Alph.SetAlpha(1.0f);
		Alph.Fade(FadeTime, 0, FadeInDelay);
	}

	private void HandleAction(CustomEvent logicEvent)
	{
		string act = (string)logicEvent["Action"];
		switch (act)
		{
			case "FadeIn":
				Alph.Fade(FadeTime, 0, FadeInDelay);
				break;
			case "FadeOut":
				Alph.Fade(FadeTime, 1, FadeOutDelay);
				string destination = (string)logicEvent["Destination"];
				StartCoroutine(LoadScene(destination, FadeTime + FadeOutDelay));
				// Application.loadedLevel is the build index of the current scene. Indices 1, 2
				// and 3 record their exit time in LoadCalculator, and any other index only stamps
				// PreloadTimeStamp.
				int loaded_level = Application.loadedLevel;
				LoadCalculator.PreloadTimeStamp = Time.realtimeSinceStartup;
				switch (loaded_level)
				{
					case 1:
						LoadCalculator.TutorialExit = Time.realtimeSinceStartup;
						break;
					
					case 2:
						LoadCalculator.MainMenuExit = Time.realtimeSinceStartup;
						break;

					case 3:
						LoadCalculator.GamePlayExit = Time.realtimeSinceStartup;
						break;

				}
				break;
			case "FadeToBlack":
				Alph.Fade(FadeTime, 1, 0);
				break;
		}
	}

	IEnumerator LoadScene(string sceneName, float waitTime)
	{
		CustomEvent preTransition = new ActionEvent("TransitionScene");
		// TransitionScene goes out at once. The Start event with Stage Loading follows after
		// waitTime of scaled game time, so a zero timeScale holds the load back.
		CustomEventStream.Instance.Broadcast(preTransition, "LevelLoader");

		yield return new WaitForSeconds(waitTime);

		CustomEvent info = new ActionEvent("Start");
		info["Stage"] = "Loading";
		info["Destination"] = sceneName;
		CustomEventStream.Instance.Broadcast(info, "LevelLoader");

	}
}
