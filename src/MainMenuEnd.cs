/*
 * Reports main_menu_end with the time since the scene loaded whenever this component is disabled.
 */
using UnityEngine;
using AM;

public class MainMenuEnd : MonoBehaviour 
{


    void OnDisable()
    {
        AnalysisEvent aEvent  = new AnalysisEvent("main_menu_end");
        aEvent.AddLayer("duration");
        aEvent.Value = Time.timeSinceLevelLoad;
        AnalysisManager.ReportDesign(aEvent);
    }
}
