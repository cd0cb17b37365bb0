/*
 * Sleeps its first-level children on a Death notification and wakes them on Revived, listening on
 * the Logic channel. OnStart wakes them, so they begin active. It is the reverse of
 * DeathActivated, which sleeps its children except during death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AM;
using Norlanor.Framework;

public class DeathDisabled : Base {
	static Dictionary<string, int> jd;
    protected override IEnumerable<Channel> Channels {
        get {
            return new Channel[]{
                new Channel(LogicEventHandler, "Logic")
            };
        }
    }

    protected override void OnStart() {
        ChildcareHelper.SleepFirstLevelOfChildren(gameObject, false);
    }

    protected override void OnAwake() { }

    public void LogicEventHandler(CustomEvent logicEvent) {
        if(logicEvent.ContainsKey("Notification")) {
            string notification = (string)logicEvent["Notification"];

            switch(notification) {
                case "Death":
                    ChildcareHelper.SleepFirstLevelOfChildren(gameObject, true);
                    break;

                case "Revived":
                    ChildcareHelper.SleepFirstLevelOfChildren(gameObject, false);
										break;
            }
        }
    }
	}
