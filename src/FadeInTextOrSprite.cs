/*
 * Fades a TextMesh and/or SpriteRenderer on this object in from transparent, raising alpha by
 * frameDeduction each frame and removing this component once alpha reaches 1.
 */
using UnityEngine;

public class FadeInTextOrSprite : MonoBehaviour {
	public float frameDeduction = 0.05f;
	
	private TextMesh tm;
	private SpriteRenderer spr;
	private float alpha = 0;
	// Use this for initialization
	void Start () {
		tm = GetComponent<TextMesh>();
		spr = GetComponent<SpriteRenderer>();
		
		if(tm != null)
			tm.color = new Color(1, 1, 1, alpha);
		if(spr != null)
			spr.color = new Color(1, 1, 1, alpha);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(tm != null)
		{
			// The text colour is forced to white; only the sprite keeps its own RGB.
			tm.color = new Color(1, 1, 1, alpha+=frameDeduction);
			if(alpha >= 1)
				Destroy(this);
		}
		if(spr != null)
		{
			// When both renderers exist, alpha is raised twice per frame, so the fade takes half
			// as long as the roughly 20 frames a single renderer needs at 0.05.
			spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, alpha+=frameDeduction);
			if(alpha >= 1)
				Destroy(this);
		}
	}
}
