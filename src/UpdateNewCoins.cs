/*
 * Counts a TextMesh up from 0 to the coins just earned when an UpdateGUICoins notification
 * arrives. A ticking sound plays alongside, its pitch rising as the count goes, and a finish sound
 * plays at the end. HandleSetCoins picks a duration from the amount and starts TextCount and
 * PlayAudio with the same delay. PlayAudio stops ticking once TextCount clears the shared counting
 * flag.
 */
using UnityEngine;
using System.Collections;

public class UpdateNewCoins : LogicListener
{
	private int scrollTime;

	public AudioClip CountSound;

	public AudioClip FinishSound;

	private AudioClip CointSound;

	public float MaxDuration = 3.0f;

	private float CurveMultiplier = 50.0f;

	public float DelayTime = 1.0f;

	private bool counting;

	private TextMesh text;

	[Range(-3, 3)]
	public float PitchMax = 2;

	// Use this for initialization
	void Awake()
	{
		Initiate();
		text = GetComponent<TextMesh>();
		text.text = "0";
	}

    void OnEnable()
    {
        // Awake runs before the first OnEnable, so text is already set; each re-enable shows 0
        // again.
        text.text = "0";
    }

	public override void LogicEventHandler (CustomEvent logicEvent)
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
				Debug.LogWarning("Calling update coins handler");
				HandleSetCoins(logicEvent);
				break;
		}
	}

	private void HandleSetCoins(CustomEvent logicEvent)
	{		
		// value = new value
		int val = (int)logicEvent["UpdateGUICoins"];
		if (val != 0)
		{
			// With the defaults 50 and 3 the divisor is val + 15.67. So 1 coin takes 0 seconds,
			// and 35 coins take about 3 - 50/50.67 = 2.01 seconds, nearing 3 for large amounts.
			float totalTime = -CurveMultiplier / (val - (1 - CurveMultiplier / MaxDuration)) + MaxDuration;
			StartCoroutine(TextCount(0, val, DelayTime,  totalTime));
			StartCoroutine(PlayAudio(0.1f, DelayTime, totalTime));
		}
	}

	IEnumerator TextCount(int from, int to, float Delay, float time)
	{
		counting = true;

		float currentTime = 0;
		int current = from;
		text.text = current.ToString();

		yield return new WaitForSeconds(Delay);

		while (current < to)
		{
			currentTime += Time.deltaTime;
			// Max keeps the factor at or below 1 and avoids dividing by a zero time, so current
			// reaches to once currentTime passes time.
			current = (int)Mathf.Lerp(0, to, currentTime / Mathf.Max(currentTime, time));
			text.text = current.ToString();

			yield return null;
		}

		counting = false;
	}


	IEnumerator PlayAudio(float Frequency, float Delay, float time)
	{
		yield return new WaitForSeconds(Delay);

		float currentTime = 0;
		
		GetComponent<AudioSource>().PlayOneShot(CountSound);
		yield return new WaitForSeconds(Frequency);

		currentTime += Frequency;

		while ((currentTime < time) && counting)
		{
			currentTime += Frequency;
			
			GetComponent<AudioSource>().pitch = Mathf.Lerp(0.5f, 1, currentTime / time);
			GetComponent<AudioSource>().PlayOneShot(CountSound);
			yield return new WaitForSeconds(Frequency);
		}

		// Code for sounds that play on finish
		GetComponent<AudioSource>().pitch = 1;
		GetComponent<AudioSource>().PlayOneShot(FinishSound);

		yield return null;
	}
}
