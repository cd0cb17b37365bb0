/*
 * Shows or hides this sprite by life-bar state: each handler enables the renderer only when myType
 * contains that state's word (Boost, Low or Normal) and disables it otherwise. The start of a
 * boost and the destruction of the boost line arrive as logic events. HandleLowLife and
 * HandleNormalLife also match the message names that LifeBarHelper broadcasts.
 */
using UnityEngine;

public class LifeBarSpriteActivator : LogicListener {

    public string myType;
    public GameObject BoostLinePrefab;

    private SpriteRenderer rend;
    private SpriteRenderer Rend {
        get {
            if (rend == null) {
                rend = GetComponent<SpriteRenderer>();
            }
            return rend;
        }
    }

    protected override void ConnectToLogic() {
        base.ConnectToLogic();
        // Also listens on the DestroyListener channel, where the Destroy notification arrives; the
        // subscription is removed again on disconnect.
        CustomEventStream.Instance.Subscribe(LogicEventHandler, "DestroyListener", true);
    }

    protected override void DisconnectFromLogic() {
        base.DisconnectFromLogic();
        CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "DestroyListener");
    }

    public override void LogicEventHandler(CustomEvent logicEvent) {
        string type = (string)logicEvent["Type"];

        switch (type) {
            case "Notification": {
                    switch ((string)logicEvent["Notification"]) {
                        case "Boosting": {
                                HandleStartBoost();
                                return;
                            }
                        case "Destroy": {
                                // Only the destruction of an object named like BoostLinePrefab
                                // ends the boost display and returns to the normal sprite.
                                if ((string)logicEvent["Destroy"] == this.BoostLinePrefab.name) {
                                    HandleNormalLife();
                                }
                                return;
                            }
                    }
                    break;
                }
        }
    }

    public void HandleStartBoost() {
        // Because matching is by substring, a myType containing several words is visible in each
        // of those states.
        if (myType.Contains("Boost")) {
            Rend.enabled = true;
        } else {
            Rend.enabled = false;
        }
    }

    public void HandleLowLife() {
        if (myType.Contains("Low")) {
            Rend.enabled = true;
        } else {
            Rend.enabled = false;
        }
    }

    public void HandleNormalLife() {
        if (myType.Contains("Normal")) {
            Rend.enabled = true;
        } else {
            Rend.enabled = false;
        }
    }
}
