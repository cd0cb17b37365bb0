/*
 * Shows the saved jewel count on a TextMesh. On each AddJewel notification from the Logic stream,
 * it shows the saved count plus the player's NewJewels.
 */
using System;
using Norlanor.Framework;
using UnityEngine;
public class CrystalBasicDisplay : MonoBehaviour {
    private TextMesh crystalText;
    private LamperScoreTracker lamper;
    private void Start() {
        crystalText = GetComponent<TextMesh>();
        crystalText.text = PlayerData.GetJewelCount().ToString();
        lamper = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<LamperScoreTracker>();
        CustomEventStream.Instance.Subscribe(EventHandler, "Logic", true);
    }
    private void EventHandler(CustomEvent logicEvent) {
        if (logicEvent["Type"].Equals("Notification")) {
            HandleNotification(logicEvent);
        }
    }
    private void HandleNotification(CustomEvent logicEvent) {
        if (logicEvent["Notification"].Equals("AddJewel")) {
            // For example, 12 saved and 3 new shows 15.
            crystalText.text = (PlayerData.GetJewelCount() + lamper.NewJewels).ToString();
        }
    }
}
