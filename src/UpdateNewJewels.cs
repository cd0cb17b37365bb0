/*
 * Shows a count-up of newly gained jewels on a TextMesh, reset to 0 on wake and on enable. An
 * UpdateGUIJewels notification with a nonzero amount starts two coroutines together. TextCount
 * animates the number and holds counting true while it runs. PlayAudio ticks CountSound every
 * Frequency seconds with rising pitch while counting lasts, then plays FinishSound. Nothing is
 * saved here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UpdateNewJewels : LogicListener {
    private bool counting;

	#region Private Members
	private TextMesh text;
	private int scrollTime;

    [Range(-3, 3)]
    public float PitchMax = 2;
    private float CurveMultiplier = 50f;
    public float MaxDuration = 3;
    public float DelayTime = 1;


    public AudioClip CountSound;
    private AudioClip CointSound;
    public AudioClip FinishSound;
    #endregion

    void Awake () {
		Initiate ();
		// Awake runs before OnEnable, so text is assigned before OnEnable writes to it.
		text = GetComponent<TextMesh> ();
		text.text = "0";
	}
	void OnEnable() {
		text.text = "0";
	}
	// Display the amount of coinage gained.
	public override void LogicEventHandler(CustomEvent logicEvent) {
		switch((string)logicEvent["Type"]) {
		case "Notification":
		{
			HandleNotification(logicEvent);
			break;
		}
		}
	}

	private void HandleNotification(CustomEvent logicEvent) {
		switch((string)logicEvent["Notification"]) {
            case "UpdateGUIJewels":
            {
                HandleSetCoins(logicEvent);
                break;
            }
		}
	}

	private void HandleSetCoins(CustomEvent logicEvent) {
		// The cast requires the event value to be a boxed int.
		int to = (int)logicEvent["UpdateGUIJewels"];
        if (to != 0)
        {
            // Uses the same curve as the coin display: 5 jewels take 3 - 50/20.67 ≈ 0.58 s, and 1
            // jewel takes 0 s.
            float time = (-CurveMultiplier / (to - (1 - CurveMultiplier / MaxDuration))) + MaxDuration;
            StartCoroutine(TextCount(0, to,DelayTime,time));
            StartCoroutine(PlayAudio(.1f,DelayTime,time));

        }
	}

	IEnumerator TextCount(int from, int to, float Delay, float time){
        counting = true;
        float currentTime = 0;
        int current = from;
        text.text = current.ToString();
        yield return new WaitForSeconds(Delay);
        while (current < to)
        {
            currentTime += Time.deltaTime;
            // The Max in the divisor caps the fraction at 1, so the count lands on to once time
            // has passed.
            current = (int)Mathf.Lerp(0, to, currentTime / Mathf.Max(currentTime, time));
            text.text = current.ToString();
            yield return null;
        }
        // Clearing this ends PlayAudio's tick loop, even if its own timer has not run out.
        counting = false;
	}

    IEnumerator PlayAudio(float Frequency, float Delay, float time)
    {
        yield return new WaitForSeconds(Delay);
        float currentTime = 0;
        GetComponent<AudioSource>().PlayOneShot(CountSound);
        yield return new WaitForSeconds(Frequency);
        currentTime += Frequency;
        // With time 2 and Frequency 0.1, ticks start at pitch Lerp(0.5, 1, 0.1) = 0.55 and rise
        // toward 1. With time 0, the loop is skipped after the first tick.
        while (currentTime < time && counting)
        {
            currentTime += Frequency;
            GetComponent<AudioSource>().pitch = Mathf.Lerp(.5f, 1, currentTime / time);
            GetComponent<AudioSource>().PlayOneShot(CountSound);
            yield return new WaitForSeconds(Frequency);
        }
        // Pitch is restored first so FinishSound plays unshifted.
        GetComponent<AudioSource>().pitch = 1f;
        GetComponent<AudioSource>().PlayOneShot(FinishSound);
        yield return null;
    }
}
