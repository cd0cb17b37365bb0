/*
 * Each time the object is enabled, disapproves selection of the continue option unless the
 * player's coins cover the continue cost, which is computed from the total chunks passed.
 */
using UnityEngine;

public class ContinueFillSpeaker : MonoBehaviour {
	
	protected CursorSelectionDisapprover disapprover;
	public CursorSelectionDisapprover SelectionDisapprover { get {
			if (disapprover == null) {
				disapprover = GetComponent<CursorSelectionDisapprover>();
			}
			return disapprover;
		} }

	private int Cost { get {
			return G2U_GetContinueCost.GetContinueCost(LevelCreator.TotalChunksPassed);
		} }

	void OnEnable () {
		if (SelectionDisapprover != null) {
			if (PlayerData.GetCoinCount() >= Cost) {
				SelectionDisapprover.DisapproveSelection = false;
			}
			else {
				SelectionDisapprover.DisapproveSelection = true;
			}
		}
	}
}
