/*
 * On collection, plays the positive sound and broadcasts a Display notification for DisplayID on
 * the Logic channel. It adds a SpeedParasite built from duration, initialBoost and degrationCurve
 * to the collector's SpeedBoostParasiteDen. It then reports speed_boost_start analytics by chunk
 * and environment.
 */
using UnityEngine;

public class Powerup_SpeedIncrease : PowerUp {
	public float duration;
	public AnimationCurve degrationCurve;

	private float durationRemaining;
	private float previousBoost;

	public float initialBoost = 10;
	public float bonusPeriod = .5f;
    public float bonusAmount = 50;

	protected override void OnCollect(Baselamper baseLamper){
		baseLamper.GetComponent<LamperSounds>().PlayPositiveSound();
		NotificationEvent ne = new NotificationEvent("Display");
		ne["Channel"] = DisplayID;
		CustomEventStream.Instance.Broadcast(ne,"Logic");
		SpeedBoostParasiteDen sbp = (SpeedBoostParasiteDen)baseLamper.GetCachedComponent (typeof(SpeedBoostParasiteDen));
		// The parasite is given its duration, initial boost and curve here, and nothing in this
		// class tracks it afterwards.
		sbp.Parasites.Add (new SpeedBoostParasiteDen.SpeedParasite(duration, initialBoost, degrationCurve));
        AM.AnalysisEvent anaEvent = new AM.AnalysisEvent("speed_boost_start");
        anaEvent.AddLayer("chunk");
        anaEvent.AddLayer(LevelCreator.instance.CurrentChunk.name);
        AM.AnalysisManager.ReportDesign(anaEvent);

        AM.AnalysisEvent anaEventEnv = new AM.AnalysisEvent("speed_boost_start");
        anaEventEnv.AddLayer("environment");
        // The as-cast requires the current chunk to be a Chunk before its Environment is read.
        anaEventEnv.AddLayer((LevelCreator.instance.CurrentChunk as Chunk).Environment.name);
        AM.AnalysisManager.ReportDesign(anaEventEnv);
    }
}
