/*
 * Selecting the first entry of Options stores ChoiceOfDifficulty under StartDifficulty in
 * PersistantData and raises a DifficultyChosen notification carrying it. Other selections are
 * ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultyChoice : SelectListener {

	public List<string> Options;
	public int ChoiceOfDifficulty;

	public override void Select(string Option){
		if(Option == Options[0]){
			PersistantData.Instance["StartDifficulty"] = ChoiceOfDifficulty;
			BroadcastDifficultyChoice();
		}
	}
	
	void BroadcastDifficultyChoice(){
		NotificationEvent e = new NotificationEvent("DifficultyChosen");
		e["DifficultyChosen"] = ChoiceOfDifficulty;
		AsyncRaiseLogicEvent(e,"Logic");
	}
	
}
