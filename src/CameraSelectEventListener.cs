/*
 * Keeps the camera prefab that matches the last "Selected" notification, loaded from Resources.
 * All other event types and notifications are ignored.
 */
using Norlanor.Framework;
using UnityEngine;

public class CameraSelectEventListener : LogicListener {
    public GameObject CurrentlySelectedCameraPrefab;
	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		if(logicEvent.ContainsKey("Type")) {
			var type = (string)logicEvent["Type"];
			switch(type) {
				case "Notification":
					HandleNotification(logicEvent);
					break;
			}
		}
	}

	void HandleNotification(CustomEvent logicEvent) {
		var notification = (string)logicEvent["Notification"];
		switch(notification) {
			case "Selected":
                HandleSelect(logicEvent);
                break;
		}
	}

    void HandleSelect(CustomEvent logicEvent) {
        var camera = (GameObject)logicEvent["Selected"];
        // A selected object named Chase loads "Prefabs/Cameras/ChaseCamera". If no such prefab
        // exists, Resources.Load returns null.
        CurrentlySelectedCameraPrefab = Resources.Load<GameObject>("Prefabs/Cameras/" + camera.name + "Camera");
    }
}
