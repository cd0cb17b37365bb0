/*
 * When the first option is selected, stores LevelChoice as the start level type and raises a
 * StartLevelType notification on the Logic channel. Other options do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartingLevelType : SelectListener
{
    public List<string> Options;
    public string LevelChoice;

    public override void Select(string Option)
    {
        // Options needs at least one entry, because index 0 is read on every selection.
        if (Option == Options[0])
        {
            PersistantData.Instance["StartLevelType"] = LevelChoice;
            BroadcastLevelChoice();
        }
    }

    void BroadcastLevelChoice()
    {
        NotificationEvent notification = new NotificationEvent("StartLevelType");
        notification["StartLevelType"] = LevelChoice;
        AsyncRaiseLogicEvent(notification, "Logic");
    }
}
