/*
 * A collectable coin. On collection it raises an AddCoins event on the Score channel, counts
 * toward the current chunk, feeds the lamper's multiplier, life and combo, and sets the audio
 * pitch from the combo. Collect always suppresses the lamper's flourish. When no Animator was
 * found, it also shrinks the anim_grp child to zero by coroutine, and OnEnable restores that scale
 * when the coin is reused.
 */
using System.Collections;
using UnityEngine;
using Norlanor.Framework;

/// <summary>
/// Defines a Coin behaviour in the game.
/// </summary>
public class Coin : AbstractCollectable
{
	#region Public Variable

	public GameObject collectEffect;

	#endregion

	#region Private Variable

	private float CurveMultiplier = 50;

	public float MaxPitch = 3f;
	public float pitchRandomness = 0.2f;

	#endregion

	#region Computed Propert(y/ies)
	/// <summary>
	/// Gets the animation.
	/// </summary>
	/// <value>The animation group transform.</value>
	public Transform AnimGrp 
	{
		get 
		{
			// The descendant is searched again on every access; it is not cached.
			return HierarchyHelper.FindDescendant(myTransform, trans => trans.name == "anim_grp");
		}	
	}

	#endregion

	#region Unity Methods	
	private void OnEnable()
	{
		isUsed = false;
		AnimGrp.localScale = Vector3.one;
	}

	private void OnDisable()
	{
	}

	#endregion

	#region Public Function(s)

	/// <summary>
	/// Run when the Lamper collects this Coin.
	/// </summary>
	/// <param name="baseLamper">The Lamper that has collected this Coin.</param>
	public override void Collect (Baselamper baseLamper, bool flourish = false)
	{
		// The flourish argument is ignored, so the lamper's flourish trigger is never fired for
		// coins.
		base.Collect (baseLamper, false);

		if(myAnimator == null)
		{
			StartCoroutine (ScaleToZero ());
		}
	}
	#endregion

	#region Protected/Private Function(s)

	/// <summary>
	/// Familiar function to Yield and Fade
	/// </summary>
	private IEnumerator ScaleToZero()
	{
		float scale = 1f;
		var anim_grp = AnimGrp;
		
		if (anim_grp == null) 
			yield break;

		// Scale drops by 10 per second, so the shrink takes about 0.1 s, and the final step snaps
		// it to zero.
		while (Mathf.Clamp01 (scale -= Time.deltaTime * 10f) > 0) 
		{
			anim_grp.localScale = new Vector3 (scale, scale, scale);
			yield return null;
		}
		
		anim_grp.localScale = Vector3.zero;
	}
	
	protected override void OnCollect(Baselamper baseLamper)
    {
        NotificationEvent scoreEvent = new NotificationEvent ("AddCoins");
		// One coin, or rainbowCoinMultiplier coins while BoostSystem.IsFabulous is true.
		scoreEvent ["AddCoins"] = (1*(BoostSystem.IsFabulous?BoostSystem.rainbowCoinMultiplier:1));
		AsyncRaiseLogicEvent (scoreEvent, "Score");
        LevelCreator.instance.CoinsThisChunk++;

		baseLamper.multiplierCollectable += 0.01f;
		LamperLifeHandler lampLifeHandler = (LamperLifeHandler)baseLamper.GetCachedComponent (typeof(LamperLifeHandler));
        if (lampLifeHandler!=null && lampLifeHandler.enabled)
        {
            baseLamper.lifeHandler.incrementLifeFromCoin();
        }

		baseLamper.AddToCombo(1);
		
		// With the defaults this is 4 − 50 / (combo + 15.67). A combo of 1 gives 1.0 and a combo
		// of 35 gives about 3.0, and the pitch keeps rising toward MaxPitch + 1 as the combo
		// grows.
		float pitch = -CurveMultiplier / (baseLamper.ComboValue - (1 - CurveMultiplier / MaxPitch)) + MaxPitch + 1;
		Source.pitch = pitch;
	}

	IEnumerator RespawnCoin(float time)
	{
		yield return new WaitForSeconds (time);
		isUsed = false;
	}
	#endregion
}
