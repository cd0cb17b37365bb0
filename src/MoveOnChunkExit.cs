/*
 * Each time an Exit action arrives, and once a ReadyForDifficultyAndSpeed notification has been
 * seen, moves this object to just before the exit of the chunk after the current one. The increase
 * and decrease markers are shown only while difficulty can still move in that direction.
 */
using UnityEngine;

/// <summary>
/// This class is used to display the next object in the current chunk later set the position for the next section.
/// </summary>
public class MoveOnChunkExit : LogicListener {

    public GameObject increaseMarker;

    public GameObject decreaseMarker;

    private bool readyForMovement = false;

    protected override void ConnectToLogic() {
        // Subscribes to the Exit and LevelCreator channels itself, without calling
        // base.ConnectToLogic; disconnect undoes the same two subscriptions.
        CustomEventStream.Instance.Subscribe(LogicEventHandler, "Exit", true);
        CustomEventStream.Instance.Subscribe(LogicEventHandler, "LevelCreator", true);
    }

    protected override void DisconnectFromLogic() {
        CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "Exit");
        CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "LevelCreator");
    }

    public override void LogicEventHandler(CustomEvent logicEvent) {
        if (logicEvent.ContainsKey("Type") && logicEvent.ContainsKey("Action") && (string)logicEvent["Action"] == "Exit") {
            if (readyForMovement) {
                MoveDDAObject();
            }
        } else if (logicEvent.ContainsKey("Type") && logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "ReadyForDifficultyAndSpeed") {
            // The flag is never cleared, so every later Exit moves the marker.
            readyForMovement = true;
        }
    }

    private void MoveDDAObject() {
        Debug.LogWarning("DDA MARKER SPAWNED");
        LevelCreator lc = LevelCreator.instance;
        AbstractChunk nextChunk = lc.NextChunkAfterCurrent;
        Vector3 newPosition = nextChunk.ExitPosition;

        // An exit at z = 120 puts the marker at z = 115.
        newPosition.z -= 5.0f;
        transform.position = newPosition;

        if (lc.Difficulty == lc.maxDifficulty) {
            increaseMarker.SetActive(false);
        } else {
            increaseMarker.SetActive(true);
        }

        if (lc.Difficulty == 0) {
            decreaseMarker.SetActive(false);
        } else {
            decreaseMarker.SetActive(true);
        }

    }
}
