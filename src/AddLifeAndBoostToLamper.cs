/*
 * Turns the lamper's life handler and boost system on together or off together in response to
 * tutorial events. It listens on the TutorialEvent channel, and only events of Type
 * TutorialNotification are considered. Their TutorialNotification value selects the action:
 * AddLifeAndBoost enables both and PauseLifeAndBoost disables both. Base subscribes in OnEnable,
 * which runs before the OnStart lookup that fills both component references.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AddLifeAndBoostToLamper : Norlanor.Framework.Base {
	private LamperLifeHandler handler;
	private BoostSystem boost;
	private DefaultLamper lamper;
	/// <summary>
	/// On first read, casts the lamper singleton to DefaultLamper and caches it.
	/// </summary>
	private DefaultLamper Lamper
	{
		get
		{
			if (lamper == null)
			{
				lamper = (DefaultLamper)Baselamper.Instance;
			}
			
			return lamper;
			
		}
	}

	protected override void OnStart(){
		handler = Lamper.GetComponent<LamperLifeHandler>();
		boost = Lamper.GetComponent<BoostSystem>();
	}

	protected override void OnAwake(){}

	protected override IEnumerable<Channel> Channels
	{
		get 
		{
			return new Channel[] {
				new Channel ("TutorialEvent", LogicEventHandler)
			};
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void LogicEventHandler(CustomEvent logicEvent)
	{
		if (logicEvent.ContainsKey ("Type"))
		{
			string type = (string)logicEvent ["Type"];
			
			if (type == "TutorialNotification")
			{
				if (logicEvent.ContainsKey ("TutorialNotification") && (string)logicEvent ["TutorialNotification"] == "AddLifeAndBoost") {
					// Events that arrive before OnStart, or on a lamper missing either component,
					// are dropped, so life and boost are never toggled separately.
					if (handler != null && boost != null) {
						handler.enableLife = true;
						boost.enableBoost = true;
					}
				}
				if (logicEvent.ContainsKey ("TutorialNotification") && (string)logicEvent ["TutorialNotification"] == "PauseLifeAndBoost") {
					if (handler != null && boost != null) {
						handler.enableLife = false;
						boost.enableBoost = false;
					}
				}
			}
		}
	}
}
