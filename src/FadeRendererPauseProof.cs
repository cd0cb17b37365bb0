/*
 * Fades the alpha of this object's material in a way that keeps running while the game is paused.
 * Fade waits out its delay on real time. Then, only when drainAlpha is set, a drain either sets
 * the alpha at once for a zero duration or lerps it frame by frame with PauseManager's
 * PausedDeltaTime. The renderer is switched on before each drain and switched off when the alpha
 * ends below 0.01.
 */
using System.Collections;
using UnityEngine;

public class FadeRendererPauseProof : MonoBehaviour
{
	public bool drainAlpha;

	private Renderer rend;

	private Renderer Rend
	{
		get
		{
			if (rend == null)
			{
				rend = GetComponent<Renderer>();
				// Clearing m when the renderer is fetched again makes mat read its material from
				// the new renderer.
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
				m = Rend.material;
			return m;
		}
	}

	public void SetAlpha(float a)
	{
		Color c = mat.color;

		Color newColor = new Color(c.r, c.g, c.b, a);

		mat.color = newColor;
	}

	IEnumerator Drain(float duration, float alpha)
	{
		if (Rend != null)
		{
			Fade(GetComponent<Renderer>(), alpha, duration, false);
		}

		yield return null;
	}

	private void Fade(Renderer rend, float alpha, float duration, bool ignoreAlpha)
	{
		Rend.enabled = true;
		StartDrainAlphaRoutine(rend, alpha, duration, ignoreAlpha);
	}

	private void StartDrainAlphaRoutine(Renderer rend, float alpha, float duration, bool ignoreAlpha)
	{
		if (duration == 0f)
		{
			Color tempColor = mat.color;
			tempColor.a = alpha;
			mat.color = tempColor;

			// Turn off Renderer if faded out.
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

	IEnumerator DrainAlphaRoutine(Renderer rend, float alpha, float duration, bool ignoreAlpha)
	{
		float currentTime = 0f;
		float startAlpha = 0f;

		if (mat.HasProperty("_Color"))
		{
			startAlpha = mat.color.a;
		}
		else
		{
			// No alpha! We won't be using one of these today. G'day!
			yield break;
		}

		while (currentTime < duration)
		{
			currentTime += PauseManager.Instance.PausedDeltaTime;

			// Clamping makes the final frame land exactly on the target. With a duration of 2 and
			// a fade from 1 to 0, alpha is 0.5 once 1 second of PausedDeltaTime has passed.
			if (currentTime > duration)
			{
				currentTime = duration;
			}
			Color c = mat.color;
			c.a = Mathf.Lerp(startAlpha, alpha, currentTime / duration);

			mat.color = c;

			yield return null;
		}

		if (mat.color.a >= 0.98f)
		{
			// FinishedGoingBlack goes only to components on this object that define it, and
			// nothing fails if none do.
			SendMessage("FinishedGoingBlack", SendMessageOptions.DontRequireReceiver);
		}

		// Turn off Renderer if faded out.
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

	IEnumerator AlphaFade(float duration, float alpha, float delay)
	{
		// this wait must be pause ignore
		yield return StartCoroutine(WaitForSecondsIgnorePause(delay));

		if (drainAlpha)
		{
			StartCoroutine(Drain(duration, alpha));
		}
	}

	public IEnumerator WaitForSecondsIgnorePause(float wait)
	{
		// realtimeSinceStartup ignores Time.timeScale, so the delay still elapses while the game
		// is paused; even a zero wait takes one frame.
		float now = Time.realtimeSinceStartup;
		float then = now + wait;

		while (now < then)
		{
			now = Time.realtimeSinceStartup;

			yield return null;
		}

		yield return null;
	}
}
