using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fades the directional light in or out on "LightChange" events.
/// </summary>
public class DisableForLava : Norlanor.Framework.Base {

	Light dirLight;
	/// <summary>
	/// Intensity change per second; at 0.3 a full fade from 0 to 1 takes about 3.3 seconds.
	/// </summary>
	public float fadeFactor = 0.3f;

	Light DirLight{
		get{
			if(dirLight == null)
			{
				dirLight = GetComponent<Light>();
			}
			return dirLight;
		}
	}

	/// <summary>
	/// Declares the listener.
	/// </summary>
	protected override IEnumerable<Norlanor.Framework.Base.Channel> Channels {
		get {
			return new Channel[]{new Channel(HandleLavaTransition,"LightChange")};
		}
	}

	protected override void OnStart () {
		
	}
	
	protected override void OnAwake () {
	}

	IEnumerator LightFade(bool fadeIn)
	{

		if(fadeIn) //If the light is not faded in, push it up to 1
		{
			while(DirLight.intensity < 1f)
			{
				if(DirLight.intensity == 1)
				{
					break;
				}
				DirLight.intensity += fadeFactor * Time.deltaTime;
				yield return null;
			}
			// Snaps to exactly 1, since the last step can overshoot.
			DirLight.intensity = 1f;
		}
		else //if the light is got it faded down to 0;
		{
			while(DirLight.intensity > 0f)
			{
				if(DirLight.intensity == 0)
				{
					break;
				}
				DirLight.intensity -= fadeFactor * Time.deltaTime;
				yield return null;
			}
			// Snaps to exactly 0, since the last step can undershoot below zero.
			DirLight.intensity = 0;
		}
		yield return null;
	}


	void HandleLavaTransition(CustomEvent ce)
	{
		// Chunk type 0 fades the light in; any other type fades it out.
		// An earlier fade still running is stopped, so only the latest one changes the intensity.
		StopCoroutine("LightFade");
		if((int)ce["ChunkType"] == 0)
		{
			StartCoroutine("LightFade", true);
		}
		else
		{
			StartCoroutine("LightFade", false);
		}
	}
	
}
