/*
 * Adds a Preloader at start and points it at firstTryStage when PlayerPrefs has no "Played" key
 * (read as -1), otherwise at generalStage.
 */
using UnityEngine;

public class PreloaderSelector : MonoBehaviour, PlatformConversionUpdatable {

    public string generalStage = "MainMenu";
    public string firstTryStage = "Tutorial";

	// Use this for initialization
	void Start () {

        Preloader preloader = gameObject.AddComponent<Preloader>();
        preloader.LoadTarget = (PlayerPrefs.GetInt("Played", -1) == -1) ? firstTryStage : generalStage;
	}

    public void UpdateValues(BuildSettingsScriptableObject settings)
    {
        generalStage = settings.MainMenuScene.name;
    }
}
