/*
 * Loads the scene named in LoadTarget when the event stream delivers an event of Type "Action"
 * whose "Action" entry is "Start". It subscribes to "LevelLoader" in Start, and UpdateValues
 * replaces the target with the main menu scene from the build settings.
 */
using UnityEngine;
using System;

public class Preloader : MonoBehaviour, PlatformConversionUpdatable
{
    public string LoadTarget = "MainMenu";
    private AsyncOperation option;
    void Start()
    {
        CustomEventStream.Instance.Subscribe(EventHandler, "LevelLoader", true);
    }
    public void UpdateValues(BuildSettingsScriptableObject settings)
    {
        LoadTarget = settings.MainMenuScene.name;
    }
    void EventHandler(CustomEvent evnt)
    {
        if (evnt.Type == "Action" && (string)evnt["Action"] == "Start")
        {
            StartGame();
        }
    }
    public void StartGame()
    {
        Application.LoadLevel(LoadTarget);
    }
}
