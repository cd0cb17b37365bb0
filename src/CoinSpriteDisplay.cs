/*
 * Listens on the Logic channel for UpdateGUICoins notifications. Each nonzero amount is saved at
 * once through PlayerData.AddToCoinCount and then animated by the TextCount coroutine. The
 * count-up time grows with the amount and approaches MaxDuration. OnEnable resets the text to the
 * saved total.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Adds gained coins to PlayerData, then counts them up on top of the total before them.
/// </summary>
public class CoinSpriteDisplay : MonoBehaviour {

    #region Private Members
    private TextMesh text;
    private int scrollTime;

    [Range(-3, 3)]
    public float PitchMax = 2;
    private float CurveMultiplier = 50f;
    public float MaxDuration = 3;
    public float DelayTime = 1;

    #endregion

    public TextMesh coinText
    {
        get
        {
            if (text == null)
            {
                text = GetComponent<TextMesh>();
            }
            return text;
        }
        set
        {
            text = value;
        }
    }

    void Start () {
		coinText = GetComponent<TextMesh> ();
        coinText.text = PlayerData.GetCoinCount().ToString ();
        CustomEventStream.Instance.Subscribe(EventHandler, "Logic",true);
    }
    
    // Display the amount of coinage gained.
    private void EventHandler(CustomEvent logicEvent) {
		switch((string)logicEvent["Type"]) {
		case "Notification":
		{
			HandleNotification(logicEvent);
			break;
		}
		}
	}
	void OnEnable () {
	 	// OnEnable runs before Start, and the coinText getter fetches the TextMesh itself, so this
	 	// works on the first enable too.
	 	coinText.text = PlayerData.GetCoinCount ().ToString();
	}
	
	private void HandleNotification(CustomEvent logicEvent) {
		switch((string)logicEvent["Notification"]) {
            case "UpdateGUICoins":
            {
                HandleSetCoins(logicEvent);
                break;
            }
		}
	}

	private void HandleSetCoins(CustomEvent logicEvent) {
		// The cast requires the event value to be a boxed int.
		int to = (int)logicEvent["UpdateGUICoins"];
        if (to != 0) {
            // With CurveMultiplier 50 and MaxDuration 3, this is 3 - 50/(to + 15.67). One coin
            // gives 0 s, 10 coins about 1.05 s, 100 coins about 2.57 s, and large amounts approach
            // 3 s.
            float time = (-CurveMultiplier / (to - (1 - CurveMultiplier / MaxDuration))) + MaxDuration;
            PlayerData.AddToCoinCount(to);
            StartCoroutine(TextCount(0, to, DelayTime, time));
        }
	}

	IEnumerator TextCount(int from, int to, float Delay, float time){
        float currentTime = 0;
        int current = from;
        // Shows the total before this gain plus the amount counted so far; the coins are already
        // saved, so disabling before the end loses none.
        coinText.text = (PlayerData.GetCoinCount() - to + current).ToString();
        yield return new WaitForSeconds(Delay);
        while (current < to)
        {
            currentTime += Time.deltaTime;
            // Dividing by Max(currentTime, time) caps the fraction at 1. current therefore reaches
            // to once time has passed, and a zero time jumps straight to the end.
            current = (int)Mathf.Lerp(0, to, currentTime / Mathf.Max(currentTime, time));
            coinText.text = (PlayerData.GetCoinCount() - to + current).ToString();
            yield return null;
        }
        // Ends on the saved total, whatever value the truncating int cast left the count at.
        coinText.text = PlayerData.GetCoinCount().ToString();
	}

	void Update() {

	}
}
