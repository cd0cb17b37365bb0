/*
 * Fades a TextMesh and/or SpriteRenderer on this object down from full alpha by frameDeduction
 * each frame, and destroys the whole GameObject once alpha reaches zero.
 */
using UnityEngine;

public class FadeToDeath : MonoBehaviour {

	public float frameDeduction = 0.05f;
	
	private TextMesh tm;
	private SpriteRenderer spr;
	private float alpha = 1;
	// Use this for initialization
	void Start () {
		tm = GetComponent<TextMesh>();
		spr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(tm != null)
		{
			tm.color = new Color(tm.color.r, tm.color.g, tm.color.b, alpha-=frameDeduction);
			if(alpha <= 0)
				Destroy(gameObject);
		}
		if(spr != null)
		{
			// With both renderers present, alpha drops twice per frame; with only one, the default
			// 0.05 takes about 20 frames.
			spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, alpha-=frameDeduction);
			if(alpha <= 0)
				Destroy(gameObject);
		}
	}
}
