/*
 * On each CharUnlockMesh notification whose character differs from the last one shown, sets the
 * TextMesh to that character's name followed by a colon.
 */
using UnityEngine;

public class ModifyRescueTextListener : LogicListener {
    private string oldLamperName = string.Empty;

    public override void LogicEventHandler(CustomEvent logicEvent) {
        string type = (string)logicEvent["Type"];
        if (type == "Notification" && (string)logicEvent["Notification"] == "CharUnlockMesh") {
            string character = (string)logicEvent["Character"];
            // oldLamperName starts empty, so the first non-empty name always updates the text.
            if (character != oldLamperName) {
                oldLamperName = character;
                HandleTextUpdate(character);
            }
        }
    }

    private void HandleTextUpdate(string characterName) {
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = characterName + ":";
    }
}
