/*
 * Marks a character as the selected one when a choice matching the first option is made, compared
 * ignoring case. Start disables the component unless the character named like this game object is
 * unlocked. Selected plays a sound, switches the child animator to its "select" trigger,
 * broadcasts "SelectedCharacter" with the name, logs it and sets the state text control to
 * Selected.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SelectToPlay : MonoBehaviour
{	
	public List<string> Options;

	void Start()
	{
		if (!PlayerData.isLamperUnlocked(this.name))
			this.enabled = false;
	}

    public void Selected()
    {
        GetComponent<LamperSounds>().PlayPositiveSound();
        NotificationEvent CharacterSelectedEvent = new NotificationEvent("SelectedCharacter");
        CharacterSelectedEvent["Character"] = this.name;
        var animator = GetComponentInChildren<Animator>();
		if(animator!= null) {
			animator.ResetTrigger("deselect");
			animator.SetTrigger("select");
		}
        CustomEventStream.Instance.Broadcast(CharacterSelectedEvent, "Logic");
		
        if (NorlanorLog.Instance != null)
        {
            NorlanorLog.Instance.LogCharacter(this.name);
        }

        var stateControl = GetComponent<CharacterSelectStateTextControl>();
        stateControl.CurrentState = CharacterSelectStateTextControl.State.Selected;
    }

	void OnChoiceMade(String Choice)
	{	
		if (Choice.Equals(Options[0], StringComparison.CurrentCultureIgnoreCase))
		{
			Selected();
        }
	}
}
