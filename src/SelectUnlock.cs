/*
 * Handles buying a locked character from its selection slot. Start removes this component if the
 * character named like the game object is already unlocked. OnChoiceMade tries the purchase
 * through CharacterSelectionSlot. On success it enables and selects every SelectToPlay below it,
 * reports four "character_unlocked" analytics events and removes itself. Otherwise it may
 * broadcast a purchase-denied notification and reports three "Character_select_fail" events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectUnlock : MonoBehaviour
{	
	public List<string> Options;
	
	// Use this for initialization
	void Start ()
	{
		if(PlayerData.isLamperUnlocked(gameObject.name))
		{
			Destroy(this);
		}
	}
	
	void OnChoiceMade (string Choice)
	{
		// Because && stops at the comparison, PurchaseLamper is called only when the choice
		// matches the first option.
		if(Choice.Equals(Options[0], StringComparison.CurrentCultureIgnoreCase)
			&& GetComponent<CharacterSelectionSlot>().PurchaseLamper())
		{
            // Passing true also finds SelectToPlay components on inactive children. They are
            // enabled first, since SelectToPlay.Start disables them while the character is locked.
            SelectToPlay[] subObjects = GetComponentsInChildren<SelectToPlay>(true);
            for (int i = 0, len = subObjects.Length; i < len; i++)
            {
                subObjects[i].enabled = true;
                subObjects[i].Selected();

            }

		    AM.AnalysisEvent designEvent = new AM.AnalysisEvent("character_unlocked");
		    designEvent.AddLayer("current_bank");
		    designEvent.Value = PlayerData.GetCoinCount();
		    AM.AnalysisManager.ReportDesign(designEvent);

		    designEvent = new AM.AnalysisEvent("character_unlocked");
		    designEvent.AddLayer("current_character");
		    // The current character falls back to "LamperOriginal" when PersistantData has no
		    // "Character" entry.
		    designEvent.AddLayer(
		        PersistantData.ContainsKey("Character") ? PersistantData.Get<string>("Character") : "LamperOriginal");
		    AM.AnalysisManager.ReportDesign(designEvent);

		    designEvent = new AM.AnalysisEvent("character_unlocked");
		    designEvent.AddLayer("character_ui");
		    designEvent.AddLayer(gameObject.name);
		    AM.AnalysisManager.ReportDesign(designEvent);

		    designEvent = new AM.AnalysisEvent("character_unlocked");
		    designEvent.AddLayer("coins_spent");
		    designEvent.Value = GetComponent<CharacterSelectionSlot>().CoinsToUnlock;
		    AM.AnalysisManager.ReportDesign(designEvent);

            Destroy(this);
        }
		else
		{
            // A failed purchase and a non-matching choice both land here and are reported the same
            // way.
            // Only a slot the bank can't pay tells how many sparks are missing.
            CharacterSelectionSlot slot = GetComponent<CharacterSelectionSlot>();
            // Cost and Bank are sent as separate values and a listener derives the gap, e.g. cost
            // 500 and bank 320 give 180.
            if (!slot.CanUnlock())
            {
                NotificationEvent denied = new NotificationEvent("CharacterPurchaseDenied");
                denied["Cost"] = slot.CoinsToUnlock;
                denied["Bank"] = PlayerData.GetCoinCount();
                CustomEventStream.Instance.Broadcast(denied, "CharacterNotificationsStream");
            }
            AM.AnalysisEvent designEvent = new AM.AnalysisEvent("Character_select_fail");
		    designEvent.AddLayer("current_bank");
		    designEvent.Value = PlayerData.GetCoinCount();
		    AM.AnalysisManager.ReportDesign(designEvent);

		    designEvent = new AM.AnalysisEvent("Character_select_fail");
		    designEvent.AddLayer("current_character");
		    designEvent
		        .AddLayer(PersistantData.ContainsKey("Character") ? PersistantData.Get<string>("Character") : "LamperOriginal");
		    AM.AnalysisManager.ReportDesign(designEvent);

		    designEvent = new AM.AnalysisEvent("Character_select_fail");
		    designEvent.AddLayer("character_ui");
		    designEvent.AddLayer(gameObject.name);
		    AM.AnalysisManager.ReportDesign(designEvent);
		}
	}
	
}
