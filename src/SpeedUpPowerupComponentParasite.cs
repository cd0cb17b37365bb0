/*
 * Gives the player's LamperMovement a temporary speed boost that fades along a curve, then takes
 * the boost off and destroys this component.
 */
using UnityEngine;
using System.Collections;

public class SpeedUpPowerupComponentParasite : MonoBehaviour {
	public float duration;
	public float initialBoost;
	public AnimationCurve degrationCurve;
	private float durationRemaining;
	private float previousBoost;

	/// <summary>
	/// Must be called before StartParasite, which reads these values.
	/// </summary>
	public void Init(float duration, float initialBoost, AnimationCurve degredationCurve) {
		this.duration = duration;
		this.initialBoost = initialBoost;
		this.degrationCurve = degredationCurve;
	}
	
	public void StartParasite() {
		StartCoroutine ("SpeedIncrease");
	}

	private IEnumerator SpeedIncrease() {
		float currentTime = 0f;
		durationRemaining = duration;

		LamperMovement lmov = Baselamper.Instance.GetComponent<LamperMovement> ();
		lmov.SpeedBoost += initialBoost;
		previousBoost = initialBoost;

		// Each frame the previous contribution is taken off and the new one added, so other boosts
		// on SpeedBoost are untouched. For example, a boost of 4, half the time elapsed and a
		// curve value of 0.5 give a boost of 2.
		while (durationRemaining > 0f && lmov.isAlive) {
			float currentPoint = (duration - durationRemaining)/duration;
			durationRemaining -= Time.deltaTime;
			if (durationRemaining < 0f) {
				durationRemaining = 0f;
				lmov.SpeedBoost -= previousBoost;
				Destroy(this);
				yield break;
			}
			// Progress is measured before the decrement, so on the first frame it is 0 and the
			// full boost stays.
			if (currentPoint > 0f) {
				float boost = initialBoost * degrationCurve.Evaluate (currentPoint);
				lmov.SpeedBoost -= previousBoost;
				lmov.SpeedBoost += boost;
				previousBoost = boost;
			}
			currentTime += Time.deltaTime;
			yield return null;
		}
		// Reached when the player dies or the time runs out; the last contribution is removed
		// before the component is destroyed.
		lmov.SpeedBoost -= previousBoost;
		Destroy (this);
		yield return null;
	}
}
