/*
 * Counts Update calls over windows of just over one second of Time.time and draws the last count
 * plus one as white 50-point text near the screen's bottom-right corner.
 */
using UnityEngine;

public class FPSHelper : MonoBehaviour {

	private float timeA;  
	public int fps;     
	public int lastFPS;
	public GUIStyle textStyle;

	GUIStyle style = new GUIStyle();

	void Start()
	{
		style.normal.textColor = Color.white;
		style.fontSize = 50;
		timeA = Time.time;
		DontDestroyOnLoad(this);
	}

	void Update()
	{
		//Measure average framerate
		if (Time.time - timeA <= 1)
		{
			fps++;

		}
		else   
		{
			lastFPS = fps + 1;
			timeA =  Time.time;
			fps = 0;
		}
	}



	void OnGUI()
	{
		GUI.Label (new Rect(Screen.width - 200, Screen.height - 100, 30, 30), string.Empty + lastFPS , style);
	}




}
