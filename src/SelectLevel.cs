/*
 * Starts gameplay at a chosen level type and difficulty when the first option is selected, if the
 * player can pay the jewel cost. Start copies cost and threshold from the CheckIsLocked component
 * on this object or a parent. Select stores the choices in PersistantData, then
 * BroadcastLevelChoice charges jewels, raises the choice events and loads the "GamePlay" scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectLevel : SelectListener
{
	public List<string> Options;
	public string LevelChoice;
	public int DifficultyChoice = 0;
	
    private int cost;
    private int threshold;

	void Start()
	{
        cost = gameObject.GetComponentInParent<CheckIsLocked>().cost;
        threshold = gameObject.GetComponentInParent<CheckIsLocked>().threshold;
	}
	
	public override void Select(string Option)
	{

		if(Option == Options[0])
		{
			// The choices are written before payment is tried, so they stay stored even when the
			// purchase fails.
			PersistantData.Instance["StartDifficulty"] = DifficultyChoice;
			PersistantData.Instance["StartLevelType"] = LevelChoice;

            BroadcastLevelChoice();
		}
			
	}

    private void BroadcastLevelChoice()
    {
        Debug.LogWarning("threshold: " + this.threshold);
        Debug.LogWarning("cost: " + this.cost);
        Debug.LogWarning("High Level: " + PlayerData.GetHighLevel());        

        bool selected = false;

        // A player whose high level is below this level's threshold has it raised to the threshold
        // after paying; otherwise the same cost is charged and the high level is left unchanged.
        if (PlayerData.GetHighLevel() < this.threshold)
        {
            if (PlayerData.SubtractFromJewelCount(cost, false))
            {
                selected = true;
                PlayerData.SetHighLevel(this.threshold);
            }
        }
        else if (PlayerData.SubtractFromJewelCount(cost, false))
        {
            selected = true;
        }

        if (selected)
        {
            NotificationEvent levelChoice = new NotificationEvent("StartLevelType");
            levelChoice["StartLevelType"] = LevelChoice;
            AsyncRaiseLogicEvent(levelChoice, "Logic");

            levelChoice = new NotificationEvent("DifficultyChosen");
            levelChoice["DifficultyChosen"] = DifficultyChoice;
            AsyncRaiseLogicEvent(levelChoice, "Logic");

            PlayerData.SetCurrentLevel(this.threshold);


            CommonEvents.Load("GamePlay");
            
        }
    }

}
