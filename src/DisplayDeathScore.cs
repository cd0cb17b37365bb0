/*
 * Counts a TextMesh up to a death score when a CountDeathScore notification arrives on a matching
 * channel. HandleCountScore may reset the shown score, derives a duration from the gap to the
 * target, and starts TextCount with a ticking PlayAudio beside it. The two coroutines share the
 * counting flag, and the ticks stop once it clears. TextCount then stores the target in Score and
 * broadcasts ScoreFinished on the Logic channel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisplayDeathScore : LogicListener
{
	private int score;

	private bool counting;

	public AudioClip CountSound;

	public float MaxDuration = 5.0f;
	
	private float CurveMultiplier = 10000f;

	public bool showPlus;

	public string Channel = string.Empty;

	public int Score
	{
		get { return score; }
		// Every assignment also rewrites the text, prefixed with a plus sign when showPlus is set.
		set {
			score = value;
			text.text = (showPlus ? "+" : string.Empty) + score.ToString();
		}
	}

	private TextMesh text;

	// Use this for initialization
	void Awake()
	{
		Initiate();

		text = GetComponent<TextMesh>();
		text.text = Score.ToString();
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
			case "CountDeathScore":
				Debug.LogWarning("Counting death score");
				HandleCountScore(logicEvent);
				break;
		}
	}

	private void HandleCountScore(CustomEvent logicEvent)
	{
		// Figure out what channel it's for
		string thisChannel = string.Empty;
		// Check it has a channel
		if (logicEvent.ContainsKey("Channel"))
		{
			// An event without a Channel key counts as the empty channel, so it only reaches a
			// display whose Channel is also empty.
			thisChannel = (string)logicEvent["Channel"];
		}

		// Filter for channel
		if (thisChannel == Channel || Channel == string.Empty)
		{
			// Check to see if we need to reset score
			if (logicEvent.ContainsKey("Reset"))
			{
				Score = 0;
			}

			// Update with score
			int deathscore = (int)logicEvent["CountDeathScore"];
			// The duration grows with the gap toward MaxDuration. With the defaults 10000 and 5
			// the divisor is gap + 1999, so a gap of 1 gives -10000/2000 + 5 = 0 seconds and a gap
			// of 8001 gives -10000/10000 + 5 = 4 seconds.
			float totalTime = -CurveMultiplier / (deathscore - Score - (1 - CurveMultiplier / MaxDuration)) + MaxDuration;
			StartCoroutine(TextCount(Score, deathscore, 1.0f, totalTime));
			if (deathscore > Score)
			{
				// With nothing to count up (a target at or below the score) no ticking is played.
				StartCoroutine(PlayAudio(0.1f, 1.0f, totalTime));
			}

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
			// Mathf.Lerp clamps its factor to 1, so a zero duration jumps to the target on the
			// first frame after the delay.
			current = (int)Mathf.Lerp(from, to, currentTime / time);
			text.text = current.ToString();
			yield return null;
		}

		// Ensure target is the number set
		Score = to;
		counting = false;

		EmitFinishedCounting();
	}

	private void EmitFinishedCounting()
	{
		NotificationEvent noti = new NotificationEvent("ScoreFinished");
		CustomEventStream.Instance.Broadcast(noti, "Logic");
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
	}
}
