/*
 * A yes or no button of the purchase prompt. On a "Selected" action, or a direct Select call, it
 * broadcasts PurchaseYes with Lamper's name or PurchaseNo with the Lamper object itself on the
 * Logic stream.
 */
using UnityEngine;

public class SelectionPurchase : LogicListener
{
	public bool yes;
    public GameObject Lamper;

    public override void LogicEventHandler (CustomEvent info) {
        string type = (string)info ["Type"];
		switch(type)
		{
            case "Action":
				// The action is read from the key equal to the type, which in this branch is
				// "Action".
				string action = (string)info[type];
				switch(action)
				{
                    case "Selected":
                        Select();
						break;
				}
				break;
		}	
	}

    public void Select()
    {
        var select = new CustomEvent();
        select["Type"] = "Action";
        if (yes)
        {
            select["Action"] = "PurchaseYes";
            // A name string is sent because CharacterSelectionSlot compares this value with its
            // own object name.
            select["PurchaseYes"] = Lamper.name;
        }
        else if(!yes)
        {
            select["Action"] = "PurchaseNo";
            select["PurchaseNo"] = Lamper;
        }
        CustomEventStream.Instance.Broadcast(select, "Logic");
    }

}
