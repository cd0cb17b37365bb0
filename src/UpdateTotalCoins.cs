/*
 * Shows the player's stored coin total. On an UpdateGUICoins notification with a positive amount,
 * it animates the last part of the total counting up. When EmittionEnabled is set, the amount is
 * first added to PlayerData. Either way, the count runs from the stored total minus the amount up
 * to the stored total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpdateTotalCoins : LogicListener
{

	public float MaxDuration = 3.0f;

	private float CurveMultiplier = 50.0f;

	public float DelayTime = 1.0f;

	private TextMesh text;

	// Use this for initialization
	void Awake()
	{
		Initiate();
		text = GetComponent<TextMesh>();
		text.text = PlayerData.GetCoinCount().ToString();
	}

	void OnEnable()
	{
		text.text = PlayerData.GetCoinCount().ToString();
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
			case "UpdateGUICoins":
				HandleSetCoins(logicEvent);
				break;
		}
	}

	private void HandleSetCoins(CustomEvent logicEvent)
	{
		// value = new value
		int val = (int)logicEvent["UpdateGUICoins"];
		if (val > 0)
		{
			if (EmittionEnabled)
				PlayerData.AddToCoinCount(val);
			// This is the same curve as the new-coin counter: with 50 and 3, 35 coins take about
			// 2.01 seconds.
			float totalTime = -CurveMultiplier / (val - (1 - CurveMultiplier / MaxDuration)) + MaxDuration;
			StartCoroutine(TextCount(PlayerData.GetCoinCount() - val, PlayerData.GetCoinCount(), DelayTime, totalTime));
		}
	}

	IEnumerator TextCount(int from, int to, float Delay, float time)
	{
		float currentTime = 0;
		int current = from;
		text.text = current.ToString();
		yield return new WaitForSeconds(Delay);

		while (current < to)
		{
			currentTime += Time.deltaTime;
			// A zero time gives an infinite factor, which Lerp clamps to 1, so the count ends on
			// the next frame.
			current = (int)Mathf.Lerp(from, to, currentTime / time);
			text.text = current.ToString();
			yield return null;
		}
	}
}
