using System;
using System.Collections;
using UnityEngine;
using AM;

using System.Collections.Generic;

/// <summary>
/// Shows its children only during the death screen and reports how long the screen was up.
/// </summary>
public class DeathActivated : LogicListener {

    public bool reportAnalytic;
    private DateTime? death;
		static Dictionary<string, int> jc;
    
	void Start () {

        // turn off the children of this on start so that the boards are all in place.
        // If you instead activate/deactivate this object, the object's Awake and Start functions
        // will be called a bunch, which do more initialization than we want when we just set
        // up the background boards.
        ChildcareHelper.SleepFirstLevelOfChildren(gameObject, true);
	}

    /// <summary>
    /// Hides the children one frame later.
    /// </summary>
    IEnumerator deathActivate() {
        yield return null;
        
        ChildcareHelper.SleepFirstLevelOfChildren(gameObject, true);
    }

    public override void LogicEventHandler(CustomEvent logicEvent) {
        // This function will be called anytime an event is broadcasted with
        // Logic as its channel and this will be the current active event listener
        // for the Logic channel

        if(logicEvent.ContainsKey("Notification")) {
            string notification = (string)logicEvent["Notification"];

            switch(notification) {
                case "Death":
                    // Death time is kept so Revived or OnDisable can report how long the death
                    // screen was up.
                    death = DateTime.Now;
                    ChildcareHelper.SleepFirstLevelOfChildren(gameObject, false);
  								

                    break;

                case "Revived":
		                // Elapsed seconds since death; skipped when OnDisable has already reported it
		                // (or no Death came first), as death then has no value.
		                if (death != null) {
			                TimeSpan ts = new TimeSpan(DateTime.Now.Ticks).Subtract(new TimeSpan(death.Value.Ticks));

			                AM.AnalysisManager.ReportDesign(new AnalysisEvent("death_screen_ui") { Value = (float)ts.TotalSeconds });
			                // Cleared so OnDisable does not report the same death a second time.
			                death = null;
		                }

                    ChildcareHelper.SleepFirstLevelOfChildren(gameObject, true);
                    break;
            }
        }
    }

    /// <summary>
    /// If disabled while the death screen is up, the time shown so far is still reported once.
    /// </summary>
    void OnDisable() {
        if(death != null) {
	        TimeSpan ts = new TimeSpan(DateTime.Now.Ticks).Subtract(new TimeSpan(death.Value.Ticks));
	        AM.AnalysisManager.ReportDesign(new AnalysisEvent("death_screen_ui") { Value = (float)ts.TotalSeconds });
	        death = null;
        }
    }
}
