/*
 * Runs a scripted stop when a TutorialNotification arrives whose ID equals this component's id. It
 * hides the lamper's life bar, the score display and the boost flame sprites, then lowers the
 * lamper's speed each frame in a coroutine until brakeTime seconds have passed. It finishes by
 * broadcasting a TutorialNotification with next as its ID, so whichever step listens for that ID
 * can follow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BrakeForSpiders : Norlanor.Framework.Base {
	public float brakeTime;
	private float increment;
	public string id;
	public string next;
	private LamperMovement lamper;
	private LamperMovement Lamper
	{
		get
		{
			if (lamper == null)
			{
				lamper = Baselamper.Instance.GetComponent<LamperMovement>();
			}
			
			return lamper;
		}
	}
	
	protected override void OnStart() {
		// This is a fixed drop per frame: for a max speed of 20 and a brakeTime of 2, it is 20 / 2
		// * 0.01 = 0.1, so reaching zero takes 200 frames, while the loop ends by elapsed time.
		increment = Lamper.LamperStats.Speed.max / brakeTime * 0.01f;
	}
	
	protected override void OnAwake() { }
	
	protected override IEnumerable<Channel> Channels
	{
		get 
		{
			return new Channel[] {
				new Channel("TutorialEvent", LogicEventHandler)
			};
		}
	}
	
	private void LogicEventHandler(CustomEvent evnt) {
		if (evnt.ContainsKey("Type") && (string)evnt["Type"] == "TutorialNotification") {
			if (evnt.ContainsKey("ID") && (string)evnt["ID"] == id) {
				StartCoroutine("Brake");
			}
		}
	}

	IEnumerator Brake() {
		Lamper.GetComponentInChildren<LifeBarHelper>().gameObject.SetActive(false);
		// This deactivates the parent of the ScoreTracker-tagged object, not the object itself.
		GameObject.FindGameObjectWithTag("ScoreTracker").transform.parent.gameObject.SetActive(false);
		List<SpriteRenderer> fireSprites = Lamper.GetComponent<ManualBoost>().BoostSpriteRenderers;
		foreach (SpriteRenderer sprt in fireSprites) {
			sprt.enabled = false;
		}
		float time = 0;
		// Speed is clamped at zero on every step. After the loop it is forced to zero in case time
		// ran out first.
		while(time < brakeTime) {
			Lamper.currentSpeed -= increment;
			if (Lamper.currentSpeed < 0) {
				Lamper.currentSpeed = 0;
			}
			time += Time.deltaTime;

			yield return null;
		}

		Lamper.currentSpeed = 0;
		CustomEvent ce = new CustomEvent();
		ce["Type"] = "TutorialNotification";
		ce["ID"] = this.next;
		CustomEventStream.Instance.Broadcast(ce, "TutorialEvent");
		yield return null;
	}
}
