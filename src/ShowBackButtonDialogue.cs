/*
 * Press back twice to quit. The first Escape fades in the child renderers and starts a two-second
 * timeout. A second Escape within that window quits the application. The timeout fades the
 * renderers out again and clears isCurrentlyFaded. Awake starts every child fader fully
 * transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowBackButtonDialogue : MonoBehaviour
{
	private bool isCurrentlyFaded;
	private FadeRenderer[] faders;
	private float entryFadetime = 0.2f;

	void Awake()
	{
		faders = GetComponentsInChildren<FadeRenderer>();
		for(int i = 0; i < faders.Length; i++)
		{
			faders[i].SetAlpha(0);
		}
	}

	// Update is called once per frame
	void Update() 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(isCurrentlyFaded)
			{
				Application.Quit();
			}
			FadeIn();
			isCurrentlyFaded = true;
			StartCoroutine("timeout");
		}
	}

	void FadeOut()
	{
		for(int i = 0; i < faders.Length; i++)
		{
			faders[i].Fade(entryFadetime, 0);
        }
	}
    
	void FadeIn()
	{
		for(int i = 0; i < faders.Length; i++)
		{
			faders[i].Fade(entryFadetime, 1);
		}
	}

	IEnumerator timeout()
	{
		yield return new WaitForSeconds(2.0f);
		FadeOut();
		isCurrentlyFaded = false;
	}
}
