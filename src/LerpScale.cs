/*
 * Gives an object a short scale pulse. Bloop optionally plays a sound and jumps the scale to a
 * multiple of the scale captured at Start. Update then eases it back toward that scale every
 * frame.
 */
using UnityEngine;

public class LerpScale : MonoBehaviour {
	public float scaleAmount = 2f;
	public float lerpSpd = 0.1f;
	public AudioClip CounterSound;
	private Vector3 startScale;
	private float maxScale;

	Transform objectTransform;
	
	// Use this for initialization
	void Start () {
		objectTransform = transform;
		startScale = objectTransform.localScale;
	}
	
	public void Bloop()
    {
        if (CounterSound != null)
        { 
			GetComponent<AudioSource>().PlayOneShot(CounterSound);
		}
		Vector3 scale = objectTransform.localScale;
        float bloopMul = scaleAmount;
        // With start x 1 and scaleAmount 2, maxScale is 4. At rest, 1 × 2 ≤ 4 gives 2x; a second
        // Bloop while still at 2.5 gives 5 > 4, so the jump is to 4x. The multiplier always
        // applies to startScale.
        maxScale = startScale.x * (scaleAmount * 2);
        if (scale.x * scaleAmount <= maxScale) {
            bloopMul = scaleAmount;

        } else {
            bloopMul = scaleAmount * 2;

        }

        scale.x = startScale.x * bloopMul;
        scale.y = startScale.y * bloopMul;
        scale.z = startScale.z * bloopMul;
		objectTransform.localScale = scale;
	}

	void Update()
    {
        Vector3 scale = objectTransform.localScale;
        // A fixed lerp factor per frame closes that share of the gap each frame (0.1 closes 10%),
        // so the return speed depends on frame rate.
        scale.x = Mathf.Lerp(objectTransform.localScale.x, startScale.x, lerpSpd);
        scale.y = Mathf.Lerp(objectTransform.localScale.y, startScale.y, lerpSpd);
        scale.z = Mathf.Lerp(objectTransform.localScale.z, startScale.z, lerpSpd);
		objectTransform.localScale =  scale;
	}
}
