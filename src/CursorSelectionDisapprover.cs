/*
 * Maps a three-state flag to a cursor colour: null gives the neutral colour, true the disapprove
 * colour and false the approve colour.
 */
using UnityEngine;

public class CursorSelectionDisapprover : MonoBehaviour {
    public bool? DisapproveSelection;
	
	public Color ActiveColor {
		get {
			Color ret = CursorColorChanger.StaticNeutralColor;
			if(DisapproveSelection != null)
				ret = DisapproveSelection.GetValueOrDefault() ? CursorColorChanger.StaticDisapproveColor : CursorColorChanger.StaticApproveColor;
			return ret;
		}
	}
}
