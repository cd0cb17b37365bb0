/*
 * Shows or hides a purchase prompt. A PurchaseRequest action activates every direct child of this
 * object; PurchaseYes and PurchaseNo deactivate them again. This object's own active state is
 * never changed here.
 */
using UnityEngine;

public class PurchaseRequestListener : LogicListener
{
	
	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		//process events
		if (logicEvent.ContainsKey("Type"))
		{
			string type = (string)logicEvent["Type"];
			switch (type)
			{
				case "Action":
                    HandleAction(logicEvent);
					break;
			}
		}
	}

    private void HandleAction(CustomEvent logicEvent)
    {
        string action = (string)logicEvent["Action"];
        switch (action)
        {
            case "PurchaseRequest":
                HandlePurchaseRequest(logicEvent);
                break;
            case "PurchaseYes":
                HandleYes(logicEvent);
                break;
            case "PurchaseNo":
                HandleNo();
                break;
        }
    }

    private void HandlePurchaseRequest(CustomEvent logicEvent)
    {
        // Enumerating a Transform visits direct children only; deeper objects follow their
        // parent's active state.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    private void HandleYes(CustomEvent logicEvent)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    private void HandleNo()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
