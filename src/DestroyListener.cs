using AM;
using System;
using UnityEngine;

using Norlanor.Framework;

/// <summary>
/// Sends this object back to the pool when a Destroy notification names part of its name.
/// </summary>
public class DestroyListener : LogicListener {

	protected override void ConnectToLogic() {
    // Subscribes on its own channel rather than Logic.
    CustomEventStream.Instance.Subscribe(LogicEventHandler, "DestroyListener", true);
	}

	protected override void DisconnectFromLogic() {
		CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "DestroyListener");
	}

  public override void LogicEventHandler(CustomEvent logicEvent){
    // This function will be called anytime an event is broadcasted with
    // Logic as its channel and this will be the current active event listener
    // for the Logic channel

    string theType = (string)logicEvent["Type"];

    if(theType == "Notification" && (string)logicEvent["Notification"] == "Destroy") {
      // Matches by substring, so one key can return several objects whose names contain it.
      if(transform.name.Contains((string)logicEvent["Destroy"])) {
        PoolDictionary.Instance.ReturnToPool(gameObject);
      }
    }
  }
}
