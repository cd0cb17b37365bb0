/*
 * Reports main_menu_load as the time from LoadCalculator.PreloadTimeStamp until Start; if that
 * stamp is still 0, the value equals time since startup.
 */
using UnityEngine;
using AM;

public class MainMenuLoad : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
    {
        AnalysisEvent aEvent = new AnalysisEvent("main_menu_load");
        aEvent.AddLayer("duration");
        aEvent.Value = Time.realtimeSinceStartup - LoadCalculator.PreloadTimeStamp;
        AnalysisManager.ReportDesign(aEvent);
	}
}
