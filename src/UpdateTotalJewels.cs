/*
 * Shows the player's stored jewel total. On an UpdateGUIJewels notification with a positive
 * amount, it adds the amount to PlayerData when EmittionEnabled is set. It then counts the display
 * up from the total minus the amount to the total. Awake also publishes the component through the
 * static instance field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpdateTotalJewels : LogicListener
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened UpdateTotalJewels.
	/// </summary>
	public static UpdateTotalJewels instance;

	public float MaxDuration = 3.0f;

	private float CurveMultiplier = 50.0f;

	public float DelayTime = 1.0f;

	private TextMesh text;

	// Use this for initialization
	void Awake()
	{
		Initiate();
		instance = this;
		text = GetComponent<TextMesh>();
		text.text = PlayerData.GetJewelCount().ToString();
	}

	void OnEnable()
	{
		text.text = PlayerData.GetJewelCount().ToString();
	}

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		string type = (string)logicEvent["Type"];
		switch (type)
		{
			case "Notification":
				HandleNotification(logicEvent);
				break;
		}
	}

	private void HandleNotification(CustomEvent logicEvent)
	{
		string noti = (string)logicEvent["Notification"];
		switch (noti)
		{
			case "UpdateGUIJewels":
				HandleSetJewels(logicEvent);
				break;
		}
	}

	private void HandleSetJewels(CustomEvent logicEvent)
	{
		// value = new value
		int val = (int)logicEvent["UpdateGUIJewels"];
		if (val > 0)
		{
			if (EmittionEnabled)
			{
				Debug.LogWarning("Adding " + val + " to Player Jewels");
				PlayerData.AddToJewelCount(val);
			}
			// With 50 and 3, 10 jewels give -50/25.67 + 3, about 1.05 seconds.
			float totalTime = -CurveMultiplier / (val - (1 - CurveMultiplier / MaxDuration)) + MaxDuration;
			StartCoroutine(TextCount(PlayerData.GetJewelCount() - val, PlayerData.GetJewelCount(), DelayTime, totalTime));
		}
	}

	IEnumerator TextCount(int from, int to, float Delay, float time)
	{
		float currentTime = 0;
		int current = from;
		text.text = current.ToString();
		// WaitForSeconds and Time.deltaTime both follow Time.timeScale, so with timeScale at 0 the
		// count stays at its starting value.
		yield return new WaitForSeconds(Delay);

		while (current < to)
		{
			currentTime += Time.deltaTime;
			current = (int)Mathf.Lerp(from, to, currentTime / time);
			text.text = current.ToString();
			yield return null;
		}
	}
}
