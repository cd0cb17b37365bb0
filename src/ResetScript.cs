using UnityEngine;

public class ResetScript : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Clears the five rank keys and resets the high score, coins and lives to fixed starting
        // values.
        PlayerPrefs.DeleteKey("1Rank");
        PlayerPrefs.DeleteKey("2Rank");
        PlayerPrefs.DeleteKey("3Rank");
        PlayerPrefs.DeleteKey("4Rank");
        PlayerPrefs.DeleteKey("5Rank");
        PlayerPrefs.SetInt("HighScore", 0);
        PlayerPrefs.SetInt("Coin", 1000);
        PlayerPrefs.SetInt("Lives", 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
