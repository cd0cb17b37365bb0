/*
 * On collection, plays the positive sound, broadcasts a Display notification for DisplayID and
 * reports magnet_mode_start analytics by chunk and environment. It then adds a MagnetParasite to
 * the collector's MagnetParasiteDen, carrying duration, strength, radius, this AudioSource and
 * DisplayID. The Magnet coroutine holds its own form of the pull, which moves coins toward the
 * player each frame and then broadcasts Hide.
 */
using UnityEngine;
using System.Collections;

public class Powerup_Magnet : PowerUp {
    public float magnetStrength = 50f;
    public float magnetRadius = 3.5f;
    public float duration;

    private float durationRemaining;
    private SphereCollider sCollider;
    private int layers;
    // Use this for initialization
    void Start () {
		// A bit mask with only the Collectable layer set, used to filter OverlapSphere.
		layers = 1 << LayerMask.NameToLayer ("Collectable");
	}

	protected override void PlayAudio()
	{
		// Plays CollectionSound on this object's AudioSource, the same source later handed to the
		// parasite.
		GetComponent<AudioSource>().clip = CollectionSound;
		GetComponent<AudioSource>().Play();
	}

	protected override void OnCollect(Baselamper baseLamper)
	{
		// The components come from the lamper's cache rather than a fresh GetComponent call.
		LamperSounds ls = (LamperSounds)baseLamper.GetCachedComponent(typeof(LamperSounds));
		ls.PlayPositiveSound();
		NotificationEvent ne = new NotificationEvent("Display");
		ne["Channel"] = DisplayID;
		CustomEventStream.Instance.Broadcast(ne, "Logic");
		MagnetParasiteDen msp = (MagnetParasiteDen)baseLamper.GetCachedComponent(typeof(MagnetParasiteDen));


        AM.AnalysisEvent magnetChunk = new AM.AnalysisEvent("magnet_mode_start");
        magnetChunk.AddLayer("chunk");
        magnetChunk.AddLayer(LevelCreator.instance.CurrentChunk.name);
        AM.AnalysisManager.ReportDesign(magnetChunk);

        AM.AnalysisEvent magnetEnv = new AM.AnalysisEvent("magnet_mode_start");
        magnetEnv.AddLayer("environment");
        magnetEnv.AddLayer((LevelCreator.instance.CurrentChunk as Chunk).Environment.name);
        AM.AnalysisManager.ReportDesign(magnetEnv);


        msp.Parasites.Add(new MagnetParasiteDen.MagnetParasite(duration, magnetStrength, magnetRadius,
			(AudioSource)GetComponent(typeof(AudioSource)), DisplayID));
	}

	IEnumerator Magnet(Baselamper baseLamper) {
		Transform lamperTransform = baseLamper.LamperTransform;
		baseLamper.Magnetic = true;

		// Counts down by frame time, so a duration of 5 at 60 fps lasts about 300 frames.
		durationRemaining = duration;
		while (durationRemaining > 0) {
			durationRemaining -= Time.deltaTime;
			Collider [] colliders = Physics.OverlapSphere (lamperTransform.position, magnetRadius, layers);
			for (int i = 0; i < colliders.Length; i++) {
				// Only colliders whose own object has a Coin are pulled.
				if (colliders [i].GetComponent<Coin> () != null) {
					Transform cointrans = colliders [i].transform;
					// Moves the coin's parent, not the collider's object. The step is
					// magnetStrength times deltaTime, for example 50 × 0.02 = 1 unit per frame,
					// and MoveTowards never overshoots the player.
					cointrans.parent.position = Vector3.MoveTowards (cointrans.position, lamperTransform.position, magnetStrength * Time.deltaTime);
				}
			}
			yield return null;
		}
		// After the countdown, clears Magnetic, hides the display for DisplayID and stops this
		// object's audio.
		baseLamper.Magnetic = false;
		NotificationEvent ne = new NotificationEvent("Hide");
		ne["Channel"] = DisplayID;
		CustomEventStream.Instance.Broadcast(ne, "Logic");
		GetComponent<AudioSource>().Stop();
		yield return null;
	}
}
