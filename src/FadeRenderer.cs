/*
 * Fades the alpha of a Renderer's material color over time, but only when drainAlpha is set. Fade
 * waits the delay, re-enables the renderer, sends ReviveColors, then lerps alpha frame by frame.
 * At the end, a near-opaque alpha sends FinishedGoingBlack and a near-transparent one disables the
 * renderer.
 */
using UnityEngine;
using System.Collections;

public class FadeRenderer : MonoBehaviour
{
	public bool drainAlpha = false;
	private Renderer rend;
	private Renderer Rend
	{
		get
		{
			if (rend == null)
			{
				rend = this.GetComponent<Renderer>();
				// Clearing the cached material when the renderer is fetched makes mat re-read it
				// from that renderer.
				m = null;
			}
			return rend;
		}
	}

	private Material m;
	private Material mat
	{
		get
		{
			if (m == null)
			{
				// Renderer.material gives this object its own material instance, so alpha changes
				// do not affect other objects sharing it.
				m = Rend.material;
			}
			return m;
		}
	}
	
	public void SetAlpha(float a)
	{
		Color c = mat.color;
		mat.color = new Color(c.r, c.g, c.b, a);
	}
	
	//Starts drain alpha
	private IEnumerator Drain (float duration, float alpha){
		if (Rend != null)
		{
			Fade(this.GetComponent<Renderer>(), alpha, duration, false);
		}
		yield return null;
	}
	
	private void Fade(Renderer rend, float alpha, float duration, bool ignoreAlpha)
	{
		Rend.enabled = true;
		this.SendMessage("ReviveColors", SendMessageOptions.DontRequireReceiver);
		StartDrainAlphaRoutine(rend, alpha, duration, ignoreAlpha);
	}
	
	private void StartDrainAlphaRoutine(Renderer rend, float alpha, float duration, bool ignoreAlpha)
	{
		if (duration == 0)
		{
			Color col = mat.color;
			col.a = alpha;
			mat.color = col;
			if (mat.color.a < 0.01f)
			{
				Rend.enabled = false;
			}
		}
		else
		{
			StartCoroutine(DrainAlphaRoutine(rend, alpha, duration, ignoreAlpha));
		}
	}
	
	private IEnumerator DrainAlphaRoutine(Renderer rend, float alpha, float duration, bool ignoreAlpha)
	{
		float currentTime = 0;
		float startAlpha = 0;
		// Materials without a _Color property are left untouched, and the fade ends at once.
		if (mat.HasProperty("_Color"))
		{
			startAlpha = mat.color.a;
		}
		else
		{
			yield break;
		}
		
		while (currentTime < duration)
		{
			currentTime += Time.deltaTime;
			if (currentTime > duration)
			{
				currentTime = duration;
			}
			Color col = mat.color;
			col.a = Mathf.Lerp(startAlpha, alpha, currentTime / duration);
			mat.color = col;

			yield return null;
		}
		// An alpha of 0.98 or more counts as fully faded in, and below 0.01 as invisible.
		if (mat.color.a >= 0.98f)
		{
			this.SendMessage("FinishedGoingBlack", SendMessageOptions.DontRequireReceiver);
		}
		if (mat.color.a < 0.01f)
		{
			Rend.enabled = false;
		}
		yield return null;
	}
	
	public void Fade(float duration, float alpha, float delay = 0)
	{
		StartCoroutine(AlphaFade(duration, alpha, delay));
	}
	
	//Wait until delay and then fade
	private IEnumerator AlphaFade(float duration, float alpha, float delay)
	{
		yield return new WaitForSeconds(delay); 

		if (drainAlpha)
		{
			StartCoroutine(Drain(duration, alpha));
		}
	}
}
