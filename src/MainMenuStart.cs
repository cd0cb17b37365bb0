/*
 * Reports a main_menu_start event with no value on Start, only outside the editor.
 */
using UnityEngine;
using AM;

public class MainMenuStart : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        if(!UnityEngine.Application.isEditor)
        {

            AnalysisEvent aEvent = new AnalysisEvent("main_menu_start");
            AnalysisManager.ReportDesign(aEvent);

        }
    }
}
