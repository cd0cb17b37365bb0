/*
 * When enabled and the selected option equals the first entry of Options, broadcasts a
 * FadeOutChoices action on the Logic channel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CloseLevelSelect : SelectListener
{

    public List<string> Options;


    public override void Select(string Option)
    {
        // Any option other than Options[0] is ignored here.
        if (this.enabled && Option == Options[0])
        {
            CloseChoiceScreen();
        }
    }

    void CloseChoiceScreen()
    {
        ActionEvent closechoiceScreen = new ActionEvent();
        closechoiceScreen["Action"] = "FadeOutChoices";
        CustomEventStream.Instance.Broadcast(closechoiceScreen, "Logic");
    }
}
