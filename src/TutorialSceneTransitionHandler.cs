/*
 * Ends the tutorial when a TutorialNotification with its id arrives. It reports completion with
 * the time since the level loaded, fades out toward the main menu, records PlayerPrefs "Played" as
 * 1, waits, then asks "Logic" listeners to load the main menu scene. The scene name comes from
 * build settings through UpdateValues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AM;
using Norlanor.Framework;

public class TutorialSceneTransitionHandler : Base, PlatformConversionUpdatable
{
    public string id;
    public float waitForSceneLoad;
    public string MainMenu;
    protected override void OnStart()
    {
    }
	
    public void UpdateValues(BuildSettingsScriptableObject settings)
    {
        // Only the scene's name is kept; it serves as the destination for both the fade and the
        // load request.
        MainMenu = settings.MainMenuScene.name;
    }
    
    protected override void OnAwake()
    {
    }

    protected override IEnumerable<Channel> Channels
    {
        get
        {
            return new Channel[] {
                new Channel("TutorialEvent", this.Handler),
            };
        }
    }

    IEnumerator MainMenuTransition()
    {
        ActionEvent ae = new ActionEvent("FadeOut");

        ae["Destination"] = MainMenu;

        CustomEventStream.Instance.Broadcast(ae, "Fade");

        // Written as soon as the fade starts, before the wait.
        PlayerPrefs.SetInt("Played", 1);
        // Gives the fade time to play; counted in scaled time.
        yield return new WaitForSeconds(waitForSceneLoad);
        NotificationEvent ne = new NotificationEvent("LoadScene");
        ne["Destination"] = MainMenu;
        CustomEventStream.Instance.Broadcast(ne, "Logic");
    }

    void Handler(CustomEvent evnt)
    {
        if ((string)evnt["Type"] == "TutorialNotification")
        {
            if (evnt.ContainsKey("ID") && (string)evnt["ID"] == id)
            {
                AnalysisEvent e = new AnalysisEvent("tutorial_complete");
                e.Value = Time.timeSinceLevelLoad;
                AnalysisManager.ReportDesign(e);

                StartCoroutine("MainMenuTransition");
            }
        }
    }
}
