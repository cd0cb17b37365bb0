/*
 * Reacts to logic events for a border box whose parent holds a MeshSelectorController. An "Enter"
 * action, or a "Target" notification naming an object not in the parent's fireflyObjects, makes
 * the parent stop selecting all fireflies. Events without a "Type" key, and other types, are
 * ignored.
 */
using Norlanor.Framework;
using UnityEngine;

public class BorderBoxLogicListener : LogicListener
{
    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        if (logicEvent.ContainsKey("Type"))
        {
            var type = (string)logicEvent["Type"];
            switch (type)
            {
                case "Action":
                    HandleAction(logicEvent);
                    break;
                case "Notification":
                    HandleNotification(logicEvent);
                    break;
            }
        }
    }

    private void HandleAction(CustomEvent logicEvent)
    {
        var action = (string)logicEvent["Action"];
        // Only "Enter" acts; any other action string does nothing.
        if (action == "Enter")
        {
            gameObject.transform.parent.gameObject.GetComponent<MeshSelectorController>().stopSelectingAllFireflies();
        }
    }

    private void HandleNotification(CustomEvent logicEvent)
    {
        var notification = (string)logicEvent["Notification"];
        switch (notification)
        {
            case "Target":
                var target = (GameObject)logicEvent["Target"];
                var allFlies = gameObject.transform.parent.gameObject.GetComponent<MeshSelectorController>().fireflyObjects;
                // Deselection is assumed unless the target turns up in the list. The scan runs the
                // whole list even after a match, and an empty list leaves shouldDeselect true.
                var shouldDeselect = true;

                // cycle through all flies being selected; if none of them is the target, they should be deselected
                var idx = 0;
                while (idx < allFlies.Count)
                {
                    if (allFlies[idx] == target)
                    {
                        shouldDeselect = false;
                    }

                    ++idx;
                }

                if (shouldDeselect)
                {
                    gameObject.transform.parent.gameObject.GetComponent<MeshSelectorController>().stopSelectingAllFireflies();
                }
                break;
        }
    }
}
