/*
 * Activates or hides its GameObject on Awake according to shouldEnable, which UpdateValues copies
 * from the build settings' PC flag.
 */
using UnityEngine;

public class EnableForPC : MonoBehaviour, PlatformConversionUpdatable {

	public bool shouldEnable = false;

	public void UpdateValues(BuildSettingsScriptableObject settings){
		shouldEnable = settings.shouldEnableForPC;
	}

	void Awake () {
		this.gameObject.SetActive(shouldEnable);
	}
	
}
