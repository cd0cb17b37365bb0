/*
 * Replaces the character shown on the stand with a copy of the object named in a "Selected"
 * notification. LogicEventHandler routes Notification events to HandleNotification, which passes
 * "Selected" notifications on to HandleSelect.
 */
using UnityEngine;

public class SelectedStandLogicListener : LogicListener
{
	public GameObject CurrentlySelectedLamper;
	
	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		if(logicEvent.ContainsKey("Type"))
		{
            string Type = (string)logicEvent["Type"];
            switch (Type)
            {
                case "Notification":
                    HandleNotification(logicEvent);
                    break;
            }
		}
	}

    private void HandleNotification(CustomEvent logicEvent)
    {
        string type = (string)logicEvent["Notification"];
        switch (type)
        {
            case "Selected":
                HandleSelect(logicEvent);
                break;
        }
    }

    private void HandleSelect(CustomEvent logicEvent)
    {
        
		GameObject newSelectedCharacterStandItem = ((GameObject)logicEvent["Selected"]);

        // The swap only happens when the new object has the same tag as the one currently shown;
        // objects with other tags are ignored.
        if (newSelectedCharacterStandItem.tag == CurrentlySelectedLamper.tag)
        {
		    Destroy(CurrentlySelectedLamper);
		    CurrentlySelectedLamper = Instantiate(newSelectedCharacterStandItem);
		    CurrentlySelectedLamper.name = newSelectedCharacterStandItem.name;
		    CurrentlySelectedLamper.transform.parent = transform;
		    CurrentlySelectedLamper.transform.localPosition = Vector3.zero;
		    CurrentlySelectedLamper.transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		    // Every MonoBehaviour found on the copy is disabled so it only displays the model;
		    // components on inactive children are not returned by this call and keep their state.
		    MonoBehaviour[] subObjects = CurrentlySelectedLamper.GetComponentsInChildren<MonoBehaviour>();
		    for(int i = 0, len = subObjects.Length; i < len; i++)  
		    {
			    subObjects[i].enabled = false;	
		    }	
        }
    }
    
}
