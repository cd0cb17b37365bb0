/*
 * Displays the player's coin total on a TextMesh. The total is the saved count from PlayerData
 * plus the NewCoins of the player's LamperScoreTracker. The saved count is cached in
 * playerDataCoins and refreshed on enable, Continue and Purchase. AddCoins notifications on the
 * Score or Main channel redraw saved plus new coins. Continue and Purchase show the saved count
 * alone.
 */
using UnityEngine;
using System;

public class CoinBasicDisplay : MonoBehaviour {
    LamperScoreTracker lamper;
    TextMesh coinText;
    float playerDataCoins;


    public TextMesh CoinText
    {
        get
        {
            if (coinText == null)
            {
                coinText = GetComponent<TextMesh>();
            }
            return coinText;
        }
        set
        {
            coinText = value;
        }
    }

    // Use this for initialization
    void Start () {
        // Start runs after the first OnEnable, so on first activation this sets the text from the
        // saved count alone because lamper is not yet found.
        CoinText = GetComponent<TextMesh>();
        CoinText.text = PlayerData.GetCoinCount().ToString();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            lamper = player.GetComponentInChildren<LamperScoreTracker>();
        }
        playerDataCoins = PlayerData.GetCoinCount();
	}

    void OnEnable()
    {
        // lamper is assigned only in Start, so this refresh takes effect only on re-enables after
        // the first.
        if (CoinText != null && lamper != null)
        {
            playerDataCoins = PlayerData.GetCoinCount();
            CoinText.text = (playerDataCoins + lamper.NewCoins).ToString();
        }
        CustomEventStream.Instance.Subscribe(EventHandler, "Score", true);
        CustomEventStream.Instance.Subscribe(EventHandler, "Main", true);
    }

    void OnDisable()
    {
        if (CustomEventStream.Exists)
        {
            CustomEventStream.Instance.Unsubscribe(EventHandler, "Score");
            CustomEventStream.Instance.Unsubscribe(EventHandler, "Main");
        }
    }

    void EventHandler(CustomEvent logicEvent)
    {
        if (logicEvent["Type"].Equals("Notification"))
        {
            HandleNotification(logicEvent);
        }
    }

    void HandleNotification(CustomEvent logicEvent)
    {

        if (logicEvent["Notification"].Equals("AddCoins"))
        {
            {
                // Adds the unsaved coins to the cached saved count; for example, 120 saved and 15
                // NewCoins show 135.
                CoinText.text = (playerDataCoins + lamper.NewCoins).ToString();
            }
        }

        if (logicEvent["Notification"].Equals("Continue"))
        {
            playerDataCoins = PlayerData.GetCoinCount();
            // Shows the freshly read saved count without NewCoins.
            CoinText.text = playerDataCoins.ToString();
        }

        if (logicEvent["Notification"].Equals("Purchase"))
        {
            playerDataCoins = PlayerData.GetCoinCount();
            CoinText.text = playerDataCoins.ToString();
        }

    }
}
