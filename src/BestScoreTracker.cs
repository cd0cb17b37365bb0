/*
 * Shows the stored best distance on the results screen and saves the run's final score when it
 * beats that best. A new best is not shown right away: the text and the celebration trigger wait
 * for an UpdateScore action event, while an ordinary run fills in the text during Start. Either
 * way the score is passed to ScoreManager.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(CustomText))]
public class BestScoreTracker : LogicListener {
    bool tracked;
    bool newBest;

    string BestScoreKey = "BestScore";
    Animator bestScoreAnimator;
    DefaultLamper lamper;
    Text text;

    Animator BestScoreAnimator
    {
        get
        {
            if (bestScoreAnimator == null)
            {
                bestScoreAnimator = GetComponent<Animator>();
            }
            return bestScoreAnimator;
        }
    }

    string Score
    {
        get
        {
            return ((int)lamper.ScoreDistance).ToString();
        }
    }

    Text Text
    {
        get
        {
            if (text == null)
            {
                text = GetComponent<Text>();
            }
            return text;
        }
    }

	void Start () {
        lamper = GameObject.FindGameObjectWithTag("Player").GetComponent<DefaultLamper>();
        float lastScore = lamper.ScoreFinal;
        float bestScore = PlayerPrefs.GetFloat(BestScoreKey);

        // PlayerPrefs.GetFloat returns 0 when no best is stored yet, so any positive first score
        // becomes the best; with 120 stored and a last score of 150, 150 is saved.
        if (bestScore < lastScore)
        {
            bestScore = lastScore;
            PlayerPrefs.SetFloat(BestScoreKey, bestScore);
            newBest = true;
        }
        else
        {
            UpdateContext();
        }

        ScoreManager.instance.InsertScore((int)lastScore, lamper.id);
	}

    void UpdateContext()
    {
        // The tracked flag makes this run once, so later UpdateScore events change nothing.
        if (!tracked)
        {
            if (newBest)
            {
                BestScoreAnimator.SetTrigger("Wowweeee");
            }

            float bestScore = PlayerPrefs.GetFloat(BestScoreKey);
            Text.text = ((int)bestScore).ToString();
            tracked = true;
        }
    }

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        if (logicEvent.ContainsKey("Type") && (string)(logicEvent["Type"]) == "Action")
        {
            if ((string)(logicEvent["Action"]) == "UpdateScore")
            {
                UpdateContext();
            }
        }
    }
}
