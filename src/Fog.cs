/*
 * Keeps the fog colour and the cameras' background colours in step. At Start the cameras copy the
 * current fog colour. A logic event carrying Fog and Color keys starts a coroutine that blends the
 * fog and the backgrounds toward the new colour. An IgnoreFutureFog flag makes later fog events be
 * ignored.
 */
using UnityEngine;
using System.Collections;

public class Fog : LogicListener {
	public float LerpPower = 0.1f;
	public Camera left;
	public Camera right;
	public Camera center;
	bool ignoreFuture = false;
	// Use this for initialization
	void Start () 
	{
		Color col = RenderSettings.fogColor;
		left.backgroundColor = col;
		right.backgroundColor = col;
		if(center!=null)	center.backgroundColor = col;
	}
	
	public override void LogicEventHandler (CustomEvent logicEvent)
	{
		if(logicEvent.ContainsKey("Fog")&&logicEvent.ContainsKey("Color")&&!ignoreFuture)
		{
			// The flag is read from the same event that passed the check above, so that event is
			// still applied even when it sets the flag.
			if(logicEvent.ContainsKey("IgnoreFutureFog"))	ignoreFuture = (bool)logicEvent["IgnoreFutureFog"];
			
			Color col = (Color)logicEvent["Color"];
			StartCoroutine(LerpFog(col));
			left.backgroundColor = col;
			right.backgroundColor = col;
		}
	}
	
	IEnumerator LerpFog(Color c)
	{
		float progress = 0; 
		
		Color StartFogColor = RenderSettings.fogColor;
		while(progress < 1)
		{
			// Progress grows by LerpPower per frame rather than per second, so the default 0.1
			// finishes the blend in about ten frames whatever the frame rate.
			progress+=LerpPower; 
			Color result = Color.Lerp(StartFogColor, c, progress);
			RenderSettings.fogColor = result;
			left.backgroundColor = result;
			right.backgroundColor = result;
			if(center != null)	center.backgroundColor = result;
			yield return null;
		}
		yield return null; 
	}
}
