/*
 * Sends load-duration analytics events from OnLevelWasLoaded, each event at most once per run,
 * guarded by static flags. On the first load, index 1 reports first_app_load and index 2 reports
 * app_load, both as time since startup. Any other index leaves firstLoad true, so a later load is
 * checked again. Afterwards, leaving level 1 with TutorialExit set reports first_main_menu_load,
 * and leaving level 2 with MainMenuExit set reports first_flight_session_load, both measured from
 * that exit time. CurrentLevel keeps the previously loaded index for these checks.
 */
using UnityEngine;
using AM;

public class LoadCalculator : MonoBehaviour
{
    public enum Level
    {
        Logo,
        Tutorial,
        MainMenu,
        Gameplay
    }

    public static float PreloadTimeStamp;
    public static float loadTime;
    public static float CurrentLevel;

    /// <summary>
    /// A value of -1 means unset; while an exit time stays at -1, the matching report never fires.
    /// </summary>
    public static float TutorialExit = -1;
    public static float MainMenuExit = -1;
    public static float GamePlayExit = -1;

    static bool firstLoad = true;
    static bool firstMainMenuLoad = true;
    static bool firstGameplayLoad = true;

    public void OnDisable()
    {
    }

    public void OnLevelWasLoaded(int i)
    {
        if (firstLoad)
        {
            if (i == 1)
            {
                ReportFirstLoad();
            }
            else if (i == 2)
            {
                ReportAppLoad();
            }

        }
        else if (CurrentLevel == 1 && TutorialExit > 0 && firstMainMenuLoad)
        {
            if (firstMainMenuLoad)
            {
                ReportFirstMainMenuLoadFromTutorial();

            }

        }
        else if (CurrentLevel == 2 && MainMenuExit > 0 && firstGameplayLoad)
        {
            if (firstGameplayLoad)
            {
                ReportFirstFlightSessoinLoad();
            }
        }

        // Updated last, so the checks above see the level being left rather than the one just
        // loaded.
        CurrentLevel = i;
    }

    static void ReportFirstLoad()
    {
        AM.AnalysisEvent aEvent = new AnalysisEvent("first_app_load");
        aEvent.AddLayer("duration");
        aEvent.Value = Time.realtimeSinceStartup;
        AM.AnalysisManager.ReportDesign(aEvent);

        firstLoad = false;
    }

    static void ReportAppLoad()
    {
        AnalysisEvent aEvent = new AnalysisEvent("app_load");
        aEvent.AddLayer("duration");
        aEvent.Value = Time.realtimeSinceStartup;
        AnalysisManager.ReportDesign(aEvent);

        firstLoad = false;
    }

    static void ReportFirstMainMenuLoadFromTutorial()
    {
        AnalysisEvent aEvent = new AnalysisEvent("first_main_menu_load");
        aEvent.AddLayer("duration");
        // Example: a load finishing 42 seconds after startup, with TutorialExit at 40, reports 2
        // seconds.
        aEvent.Value = Time.realtimeSinceStartup - TutorialExit;
        AnalysisManager.ReportDesign(aEvent);

        firstMainMenuLoad = false;
    }

    static void ReportFirstFlightSessoinLoad()
    {
        AnalysisEvent aEvent = new AnalysisEvent("first_flight_session_load");
        aEvent.AddLayer("duration");
        aEvent.Value = Time.realtimeSinceStartup - MainMenuExit;
        AnalysisManager.ReportDesign(aEvent);
        firstGameplayLoad = false;
    }
}
