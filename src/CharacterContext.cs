/*
 * Shows and hides this character slot's panel on the UI channel as Target notifications arrive.
 * LogicEventHandler passes Type Notification, then Notification Target, down to HandleTarget.
 * Hiddeen records whether this slot's panel is shown. Unlocked slots use DisplayPurchasedID.
 * Locked slots use DisplayUnPurchasedID or DiplayNotEnoughCoinsID, chosen by the slot's CanUnlock
 * result, which is kept in canUnlock.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CharacterSelectionSlot))]
public class CharacterContext : LogicListener
{
	public bool Hiddeen = true;
	private bool canUnlock;
	public string DisplayPurchasedID;
	public string DisplayUnPurchasedID;
	public string DiplayNotEnoughCoinsID;

	private CharacterSelectionSlot slot;

	private void Start()
	{
		slot = GetComponent<CharacterSelectionSlot>();
		// Read at Start and again at each display, so the Hide that follows uses the channel shown.
		canUnlock = slot.CanUnlock();
	}

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		switch ((string)logicEvent["Type"])
		{
			case "Notification":
				HandleNotification(logicEvent);
				break;
		}
	}

	private void HandleNotification(CustomEvent logicEvent)
	{
		switch ((string)logicEvent["Notification"])
		{
			case "Target":
				HandleTarget(logicEvent);
				break;
		}
	}

	/// <summary>
	/// Events without a Target key are ignored. A Target naming this object shows the panel once,
	/// until it is hidden again. Any other Target sends a Hide and sets Hiddeen, whatever its
	/// current value.
	/// </summary>
	private void HandleTarget(CustomEvent logicEvent)
	{
		if (logicEvent.ContainsKey("Target"))
		{
			if (GetComponent<CharacterSelectionSlot>().IsUnlocked)
			{
				if (logicEvent["Target"] == gameObject && Hiddeen == true)
				{
					Hiddeen = false;
					NotificationEvent ne = new NotificationEvent("Display");
					ne["Channel"] = DisplayPurchasedID;
					if (slot != null)
					{
						ne["CoinsToUnlock"] = slot.CoinsToUnlock;
					}
					AsyncRaiseLogicEvent(ne, "UI");
				}
				else if (logicEvent["Target"] != gameObject)
				{
					// Hides are broadcast directly on the stream, while displays go through
					// AsyncRaiseLogicEvent.
					Hiddeen = true;
					NotificationEvent ne = new NotificationEvent("Hide");
					ne["Channel"] = DisplayPurchasedID;
					CustomEventStream.Instance.Broadcast(ne, "UI");
				}

			}
			else
			{
				NotificationEvent ne = new NotificationEvent("Display");
				ne["Channel"] = canUnlock ? DisplayUnPurchasedID : DiplayNotEnoughCoinsID;
				if (slot != null)
				{
					ne["CoinsToUnlock"] = slot.CoinsToUnlock;
				}
				// Example: a locked slot the player can afford is targeted while hidden. canUnlock
				// is read again as true, so Display goes to DisplayUnPurchasedID with the slot's
				// CoinsToUnlock.
				if (logicEvent["Target"] == gameObject && Hiddeen == true)
				{
					Hiddeen = false;
					canUnlock = slot.CanUnlock();
					ne["Channel"] = canUnlock ? DisplayUnPurchasedID : DiplayNotEnoughCoinsID;
					AsyncRaiseLogicEvent(ne, "UI");
				}
				else if (logicEvent["Target"] != gameObject)
				{
					Hiddeen = true;
					// Reuses the prepared event, turning it into a Hide by overwriting its
					// Notification entry.
					ne["Notification"] = "Hide";
					ne["Channel"] = canUnlock ? DisplayUnPurchasedID : DiplayNotEnoughCoinsID;
					CustomEventStream.Instance.Broadcast(ne, "UI");
				}
			}
		}
	}

	/// <summary>
	/// Checks for the key before the cast, so events without a Target return false.
	/// </summary>
	protected bool IsTargetted(CustomEvent info)
	{
		return info.ContainsKey("Target") && (GameObject)info["Target"] == gameObject;
	}
}
