/*
 * Fades the alpha of a UI Image and/or Text on the same object over time. Fade waits the given
 * delay, then lerps each frame from the current alpha to the target. With drainAlpha set, it then
 * waits the fade duration and fades to zero over drainTime. SetAlpha changes alpha instantly, and
 * a zero duration applies the target at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FadeAlpha : MonoBehaviour
{
	public bool drainAlpha = false;
	public float drainTime;
    private bool UseCrossFade = false;

    private Image image;
    /// <summary>
    /// Looked up on first use and cached; it stays null when the object has no Image, so both
    /// graphic types are optional.
    /// </summary>
    private Image Image
    {
        get
        {
            if (image == null)
            {
                image = this.GetComponent<Image>();
            }
            return image;
        }
        set
        {
            image = value;
        }
    }

    private Text text;
    private Text Text
    {
        get
        {
            if (text == null)
            {
                text = this.GetComponent<Text>();
            }
            return text;
        }
        set
        {
            text = value;
        }
    }

    public void SetAlpha(float a)
    {
        if (Image != null)
        {
            Color c = Image.color;
            c.a = a;
            Image.color = c;
        }

        if (Text != null)
        {
            Color c = Text.color;
            c.a = a;
            Text.color = c;
        }
    }

    public void Fade(float duration, float alpha, float delay = 0)
    {
        StartCoroutine(AlphaFade(duration, alpha, delay));
    }

    //Wait until delay and then fade
    private IEnumerator AlphaFade(float duration, float alpha, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (Image != null)
        {
            Fade(Image, alpha, duration, false);
        }
        if (Text != null)
        {
            Fade(Text, alpha, duration, false);
        }

        if (drainAlpha)
        {
            StartCoroutine(Drain(duration));
        }
    }

	//Starts drain alpha
	private IEnumerator Drain (float Wait){
		float time = 0;
		// Waits at least Wait seconds, counted in frames, so the drain starts after the main fade
		// should have finished.
		while(time <= Wait){
			time+= Time.deltaTime;
			yield return null;
		}
        if (Image != null)
        {
            Fade(Image, 0, drainTime, false);
        }
        if (Text != null)
        {
            Fade(Text, 0, drainTime, false);
        }
	}
	
    private void Fade(MaskableGraphic uiElement, float alpha, float duration, bool ignoreAlpha)
    {
        if (UseCrossFade)
        {
            uiElement.CrossFadeAlpha(alpha, duration, ignoreAlpha);
        }
        else
        {
            StartDrainAlphaRoutine(uiElement, alpha, duration, ignoreAlpha);
        }
    }

    private void StartDrainAlphaRoutine(MaskableGraphic uiElement, float alpha, float duration, bool ignoreAlpha)
    {
        // Zero duration sets alpha immediately, which avoids a division by zero in the lerp.
        if (duration == 0)
        {
            Color newColor = uiElement.color;

            newColor.a = alpha;
            uiElement.color = newColor;
        }
        else
        {
            StartCoroutine(DrainAlphaRoutine(uiElement, alpha, duration, ignoreAlpha));
        }
    }

    private IEnumerator DrainAlphaRoutine(MaskableGraphic uiElement, float alpha, float duration, bool ignoreAlpha)
    {
        float current = 0;
        // Start alpha is captured once, so the lerp spans the fade itself; for example, start 1,
        // target 0, duration 0.5 gives alpha 0.6 at 0.2 seconds elapsed.
        float startAlpha = uiElement.color.a;
        while (current < duration)
        {
            current += Time.deltaTime;
            if (current > duration)
            {
                // Clamping makes the last frame land exactly on the target alpha.
                current = duration;
            }
            Color col = uiElement.color;
            col.a = Mathf.Lerp(startAlpha, alpha, current / duration);
            uiElement.color = col;

            yield return null;
        }
        yield return null;
    }
}
