using UnityEngine;
using Norlanor.Framework;

/// <summary>
/// This class is used to make it so that we can turn the color of granola bars red
/// when we don't have the money to buy it.  Also ensure that we switch the color of 
/// the granola bar to its "base" color (which, in our case, is white) when we have 
/// the money to buy the item.
/// </summary>
[RequireComponent(typeof(ObtainUnlockCostOnAwake))]
public class TurnRedOnNotEnoughCoins: MonoBehaviour {
	private int cost = -1;
	private SpriteRenderer sr;

	public Color ColorWhenPoor = new Color32 (255, 0, 0, 255);

	/// <summary>
	/// The colour is checked only on enable, so coins earned while the item stays enabled do not
	/// recolour it.
	/// </summary>
	void OnEnable() {
		// The cost is re-read while it is below 1. The item counts as affordable when coins
		// exactly equal the cost.
		if (cost < 1) {
			ObtainUnlockCostOnAwake pricer = GetComponent<ObtainUnlockCostOnAwake>();
			this.cost = pricer.UnlockCost;
		}
		if (sr == null) {
			sr = GetComponent<SpriteRenderer>();
		}

		int coins = PlayerData.GetCoinCount();
		if (coins < cost) {
			// We're too poor.  Turn red.
			sr.color = this.ColorWhenPoor;
		} else {
			sr.color = Color.white;
		}
	}
}
