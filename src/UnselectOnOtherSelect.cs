/*
 * On a SelectedCharacter notification naming another character, plays this character's deselect
 * animation and moves its selection state from Selected back to Unlocked. The Animator and
 * IsSelected components are looked up on first use and cached.
 */
using UnityEngine;
using Norlanor.Framework;

public class UnselectOnOtherSelect : LogicListener
{
	Animator animator;
	Animator Animator
	{
		get
		{
			if(animator == null){
				animator = GetComponentInChildren<Animator> ();
			}
			return animator;
		}
	}

	IsSelected isSelected;
	public bool Selected{
		get
		{
			if (isSelected == null){
				isSelected = GetComponent<IsSelected> ();
			}
			return isSelected.Selected; 
		}
	}

	public override void LogicEventHandler(CustomEvent info)
	{
		string Type = (string)info["Type"];
		switch (Type)
		{
		case "Notification":
			string EventType = (string)info["Notification"];
			switch (EventType)
			{
			case "SelectedCharacter":
				// Compared against this object's name; events without a Character key are ignored.
				if(info.ContainsKey ("Character") && (string)info ["Character"] != this.name) 
				{
					// if you are not selected (the one NOT selected)
					if (Animator != null && Animator.enabled && Animator.runtimeAnimatorController != null && 
						animator != null && animator.isActiveAndEnabled) {
						Animator.SetTrigger("deselect");
					}
                        // Expects a CharacterSelectStateTextControl on the same object; other
                        // states are left as they are.
                        CharacterSelectStateTextControl stateControl = GetComponent<CharacterSelectStateTextControl>();
                        if (stateControl.CurrentState == CharacterSelectStateTextControl.State.Selected)
                        {
                            stateControl.CurrentState = CharacterSelectStateTextControl.State.Unlocked;
                        }
					
				}
				break;
			}
			break;
		}
	}
}
