/*
 * Each frame, places this object at a camera viewport point at depth 0.25, then shifts it by fixed
 * local offsets. The x coordinate lands in the left half of the viewport, or the right half when
 * isRightCamera is set. With enableScale on, the scale follows the screen size relative to
 * OriginalWidth by OriginalHeight.
 */
using UnityEngine;

public class DiveGUI : MonoBehaviour {
	
	public Camera camera;
	public float PercentFromRight;
	public float FixedFromLeft;
	public float PercentFromBottom;
	public float FixedFromBottom;
	
	public bool isRightCamera;
	
	public float OriginalWidth = 1280;
	public float OriginalHeight = 768;
	public bool enableScale = true;

	void Start () {
	}
	
	void Update () {
		Anchor ();
	}
	
	void Anchor()
	{
		// PercentFromRight 0.4 gives x 0.2, or 0.7 for the right camera.
		Vector3 viewportPoint = new Vector3 (PercentFromRight/2, PercentFromBottom, 0.25f);
		if (isRightCamera) {
			viewportPoint.x += 0.5f;
		}
		
		transform.position = camera.ViewportToWorldPoint (viewportPoint);
		
		Vector3 localPosition = transform.localPosition;
		localPosition.x += FixedFromLeft;
		localPosition.y += FixedFromBottom;
		transform.localPosition = localPosition;
		
		if (enableScale) {
			Vector3 scale = Vector3.Scale (new Vector3 (1, 1, 1), new Vector3 (Screen.width / OriginalWidth, Screen.height / OriginalHeight, 1));
			transform.localScale = scale;
		}
	}
	
}
