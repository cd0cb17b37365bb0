/*
 * A lazily created singleton holding one flag, stored in PlayerPrefs under MCEnabled as 1 or 0;
 * every assignment writes through.
 */
using UnityEngine;

public class MonoCameraScheme
{
    private MonoCameraScheme() {
        // This goes through the setter, so first access writes back the value it read; an absent
        // key reads as 0, which is false.
        Enabled = PlayerPrefs.GetInt("MCEnabled")==1;
    }

    private static MonoCameraScheme instance;

	public static MonoCameraScheme Instance {
        get {
            if (instance == null) {
                instance = new MonoCameraScheme();
             }
            return instance;
        }
    }

    private bool enabled;
    public bool Enabled {
        get {
            return enabled;
        }
        set {
            enabled = value;
            PlayerPrefs.SetInt("MCEnabled", value ? 1 : 0);
        }
    }
}
