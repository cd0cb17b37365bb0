/*
 * On each logic event, hides this marker by removing its collider and disabling its sprite,
 * depending on whether the jewel count reaches the parent CheckIsLocked cost. A locked marker is
 * hidden once the count reaches the cost, and an unlocked one is hidden while the count is below
 * it. Target notifications raise Display on enoughCoinsID or notEnoughCoinsID with the cost, and
 * Hide on the channel that was last shown.
 */
using UnityEngine;

public class DisplayLevelUnlock : LogicListener {

	bool hidden = true;

	public string notEnoughCoinsID;
	public string enoughCoinsID;
	private int cost;
	/// <summary>
	/// Holds the channel last displayed, so Hide reaches the same channel even if the jewel count
	/// changed in between.
	/// </summary>
	private string displayed;
	public bool locked;

	void Start(){

		cost = gameObject.GetComponentInParent<CheckIsLocked> ().cost;

	}

	public override void LogicEventHandler(CustomEvent logicEvent){

		if (gameObject.GetComponentInParent<CheckIsLocked> () != null) {

			// With a cost of 0 the prompt is skipped entirely, and a locked marker is hidden only
			// when threshold is also 0.
			if (cost == 0) {
				if(gameObject.GetComponentInParent <CheckIsLocked>().threshold == 0 && locked){
					Destroy(gameObject.GetComponent<BoxCollider>());
					gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
				return;
			}

			if(PlayerData.GetJewelCount () >= cost){
				if(locked)
				{
					Destroy(gameObject.GetComponent<BoxCollider>());
					gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			} else { 
				if(!locked)
				{
					Destroy(gameObject.GetComponent<BoxCollider>());
					gameObject.GetComponent<SpriteRenderer>().enabled = false;
				}
			}


			var type = (string)logicEvent["Type"];
			switch (type) {
			case "Notification":
				HandleNotification (logicEvent);
				break;
			}

	
		} 
	}
	
	void HandleNotification(CustomEvent logicEvent){
		var notification = (string)logicEvent["Notification"];
		switch (notification) {
		case "Target":
			HandleTarget(logicEvent);
			break;
		}
	}
	
	void HandleTarget(CustomEvent logicEvent){
		if(logicEvent["Target"] == gameObject && hidden){
			hidden = false;
			if(PlayerData.GetJewelCount() >= cost){
				NotificationEvent ne = new NotificationEvent("Display");
				ne["Channel"] = enoughCoinsID;
				ne["CoinsToUnlock"] = cost;
				displayed = enoughCoinsID;
				AsyncRaiseLogicEvent(ne,"Logic");
			} else{
				NotificationEvent ne = new NotificationEvent("Display");
				ne["Channel"] = notEnoughCoinsID;
				ne["CoinsToUnlock"] = cost;
				displayed = notEnoughCoinsID;
				AsyncRaiseLogicEvent(ne,"Logic");
			}
		}
		else if(logicEvent["Target"] != gameObject && !hidden)
		{
			hidden = true;
			NotificationEvent ne = new NotificationEvent("Hide");
			ne["Channel"] = displayed;
			AsyncRaiseLogicEvent(ne,"Logic");
		}
	}

}
