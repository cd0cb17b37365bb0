/*
 * A power-up that, once collected, shrinks the lamper's first child and its "Hitbox" sphere
 * collider over duration seconds, scaling both by degrationCurve, and then restores them.
 */
using UnityEngine;
using System.Collections;
using AM;

public class Powerup_Shrink : PowerUp{

    public Vector3 initialSize = new Vector3(1.0f, 1.0f, 1.0f);
    public float duration;
    private float durationRemaining;

    public AnimationCurve degrationCurve;
	
    protected override void OnCollect(Baselamper baseLamper)
    {
        // Blocks a second collection. The coroutine is started by name, so StopCoroutine can stop
        // it by the same name.
        if (!isUsed && isActive)
        {
            isUsed = true;
            StartCoroutine("SizeDecrease", baseLamper);
        }
    }

    IEnumerator SizeDecrease(Baselamper baseLamper)
    {
        // With a duration of 0 or less the loop never runs and nothing is scaled.
        durationRemaining = duration;

        Transform lamperRoot = ChildcareHelper.ReturnFirstChild(baseLamper.gameObject).transform;
        SphereCollider hitbox = ChildcareHelper.FindChild(baseLamper.gameObject, "Hitbox").GetComponent<SphereCollider>();
        // The radius read here is the one restored at the end, while the scale is restored to
        // initialSize rather than to the scale found at the start.
        float initialRadius = hitbox.radius;
        while (durationRemaining > 0)
        {
            // Progress is measured before this frame's time is subtracted, so the first frame
            // reads 0 and is skipped; with duration 2 and 0.5 s elapsed it reads 0.25.
            float currentPoint = (duration - durationRemaining) / duration;

            durationRemaining -= Time.deltaTime;
            if (durationRemaining < 0)
            {
                durationRemaining = 0;
                lamperRoot.localScale = initialSize;
                hitbox.radius = initialRadius;
                yield return false;
                yield break;
            }

            if (currentPoint > 0)
            {
                lamperRoot.localScale = initialSize * degrationCurve.Evaluate(currentPoint);
                hitbox.radius = initialRadius * degrationCurve.Evaluate(currentPoint);
            }

            yield return null;

        }
        yield return null;
    }


}
