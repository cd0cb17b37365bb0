/*
 * A collectable fireball that, on enable, clears isUsed, restarts its particle emission and idle
 * animation, and records its position. Collecting it reports fire_ball_collected analytics events
 * layered by amount, chunk and environment, then stops emission. It then spawns collectEffect at
 * the recorded position and raises an AddFireball notification on the Logic channel. Finally it
 * increments the collector's ManualBoost boost coins.
 */
using UnityEngine;
using System.Collections;

public class Fireball : AbstractCollectable {

	public GameObject collectEffect;
	private Vector3 firePos;

	private ParticleSystem fire;
	public ParticleSystem Fire{
		get { 
			if (fire == null) {
				fire = GetComponentInChildren<ParticleSystem> ();
			}
			return fire; 
		}
	}
		
	void OnEnable() {
		isUsed = false;
		// Fetches the particle system directly so Fire returns it before emission is turned on.
		fire = GetComponentInChildren<ParticleSystem> ();
		Fire.enableEmission = true;
		myAnimator.SetTrigger ("idle");
		// collectEffect is later spawned at this recorded position, not at the current one.
		firePos = transform.position;
	}

    public override void Collect(Baselamper baseLamper, bool flourish = false)
    {
        // Forces flourish to false whatever the caller passes.
        base.Collect(baseLamper, false);
    }

    protected override void OnCollect (Baselamper baseLamper) {
        AM.AnalysisEvent firecollectedtotal = new AM.AnalysisEvent("fire_ball_collected");
        firecollectedtotal.AddLayer("amount");
        firecollectedtotal.Value = 1;
        AM.AnalysisManager.ReportDesign(firecollectedtotal);

        AM.AnalysisEvent firecollectedchunk = new AM.AnalysisEvent("fire_ball_collected");
        firecollectedchunk.AddLayer("chunk");
        // Requires LevelCreator.instance.CurrentChunk to be set when the fireball is collected.
        firecollectedchunk.AddLayer(LevelCreator.instance.CurrentChunk.name);
        AM.AnalysisManager.ReportDesign(firecollectedchunk);

        AM.AnalysisEvent firecollectedenv = new AM.AnalysisEvent("fire_ball_collected");
        firecollectedenv.AddLayer("environment");
        // The cast throws unless the current chunk is a Chunk.
        firecollectedenv.AddLayer(((Chunk)LevelCreator.instance.CurrentChunk).Environment.name);
        AM.AnalysisManager.ReportDesign(firecollectedenv);

        AM.AnalysisEvent fireballChunk = new AM.AnalysisEvent("fire_ball_collected");
        fireballChunk.AddLayer("chunk");
        fireballChunk.AddLayer(LevelCreator.instance.CurrentChunk.name);
        AM.AnalysisManager.ReportDesign(fireballChunk);

        AM.AnalysisEvent fireballEnv = new AM.AnalysisEvent("fire_ball_collected");
        fireballEnv.AddLayer("environment");
        Chunk chunk = (Chunk)LevelCreator.instance.CurrentChunk;
        fireballEnv.AddLayer(chunk.Environment.name);

        Fire.enableEmission = false;
		Instantiate (collectEffect, firePos, Quaternion.identity);
		NotificationEvent ne = new NotificationEvent ("AddFireball");
		// The notification carries the count 1 under a key matching its own name.
		ne["AddFireball"] = 1;
		AsyncRaiseLogicEvent (ne, "Logic");
        baseLamper.GetComponent<ManualBoost>().IncrementBoostCoins();
    }

	/// <summary>
	/// Clears isUsed after time seconds.
	/// </summary>
	IEnumerator RespawnFireball(float time) {
		yield return new WaitForSeconds (time);
		isUsed = false;
	}
	
}
