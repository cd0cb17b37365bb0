/*
 * Keeps a character slot's selection disapprover in step with whether that character may be
 * picked. Selection is approved only when the slot has no SelectUnlock, can be unlocked or is
 * already unlocked, and is not the current character. Awake reads the starting state from sibling
 * components and saved player data. Purchase notifications on the Main stream refresh the unlock
 * state, SelectedCharacter notifications on the Logic stream refresh the selected flag, and both
 * reapply the same rule.
 */
using UnityEngine;

public class CharacterSelectFillSpeaker : MonoBehaviour {
	
	private SelectUnlock cachedSelectUnlock;
	private CharacterSelectionSlot slot;
	
	private bool canUnlock;
	private bool isUnlocked;
	private bool selected;
	
	private CursorSelectionDisapprover disapprover;
	public CursorSelectionDisapprover SelectionDisapprover { get {
			if (disapprover == null) {
				disapprover = GetComponent<CursorSelectionDisapprover>();
			}
			return disapprover;
		} }
	
	private IsSelected isSelected;

	private string lamperName;
	
	protected void Awake () {
		cachedSelectUnlock = GetComponent<SelectUnlock>();
		slot = GetComponent<CharacterSelectionSlot>();
		isSelected = GetComponent<IsSelected>();
		
		canUnlock = slot.CanUnlock();
		isUnlocked = PlayerData.isLamperUnlocked(name);
		selected = isSelected.Selected;
		
		lamperName = gameObject.transform.gameObject.name;
		
		if (SelectionDisapprover != null) {
			// Example: a slot with a SelectUnlock that cannot be unlocked yet and is not selected
			// gives !(false && true), so selection is disapproved.
			SelectionDisapprover.DisapproveSelection = !((cachedSelectUnlock == null || canUnlock || isUnlocked) && !selected);
		}
	}
	
	void OnEnable () {
		// Purchases only matter while locked, since once isUnlocked is true it alone approves
		// selection whatever canUnlock says.
		if (!isUnlocked) {
			CustomEventStream.Instance.Subscribe(UpdateUnlockDisapproverState, "Main", true);
		}
		CustomEventStream.Instance.Subscribe(UpdateSelectedDisapproverState, "Logic", true);
	}
	
	void OnDisable () {
		CustomEventStream.Instance.Unsubscribe(UpdateUnlockDisapproverState, "Main");
		CustomEventStream.Instance.Unsubscribe(UpdateSelectedDisapproverState, "Logic");
	}

	void UpdateUnlockDisapproverState (CustomEvent ce) {
		if (ce.ContainsKey("Notification")) {
			if (IsPurchaseEvent(ce)) {
				canUnlock = slot.CanUnlock();
				isUnlocked = PlayerData.isLamperUnlocked(name);
				selected = isSelected.Selected;
			}
			
			if (SelectionDisapprover != null) {
				SelectionDisapprover.DisapproveSelection = !((cachedSelectUnlock == null || canUnlock || isUnlocked) && !selected);
			}

		}
	}
	
	void UpdateSelectedDisapproverState (CustomEvent ce) {
		if (ce.ContainsKey("Notification")) {
			if (IsSelectionEvent(ce)) {
				selected = ce["Character"].Equals(lamperName);
			}
			if (SelectionDisapprover != null) {
				SelectionDisapprover.DisapproveSelection = !((cachedSelectUnlock == null || canUnlock || isUnlocked) && !selected);
			}
		}
	}
	
	bool IsPurchaseEvent (CustomEvent ce) {
		return ce["Notification"].Equals("Purchase");
	}
	
	bool IsSelectionEvent (CustomEvent ce) {
		return ce["Notification"].Equals("SelectedCharacter");
	}
}
