/*
 * Places the death-screen UI in front of the active camera when a Display notification arrives for
 * this Channel. The root moves to a point 10 units ahead of the camera along its forward direction
 * flattened onto the horizontal plane. Each child then turns to face along the line from the
 * camera to that point. Start gives the first child SpaceLink a new empty link object, and
 * displays are ignored until then.
 */
using UnityEngine;

public class DeathScreenPositioner : LogicListener {
	
	public string Channel;

	private SpaceLink link;
	private Transform linkTransform;

	public Vector3 CenterPosition;

	private Camera currentCamera;
	private Camera CurrentCamera { get {
			if (currentCamera == null) {
				// The camera tag chosen depends on EmittionEnabled; the camera is looked up once
				// and then cached.
				currentCamera = (EmittionEnabled ? GameObject.FindGameObjectWithTag("CameraLeft") : GameObject.FindGameObjectWithTag("CameraRight")).GetComponent<Camera>();
			}
			return currentCamera;
		} }

	Vector3 WorldPoint {
		get {
			return CurrentCamera.transform.position + Vector3.ProjectOnPlane(CurrentCamera.transform.forward, Vector3.up).normalized * 10;
		}
	}

	Vector3 ScreenPoint {
		get {
			return CurrentCamera.WorldToScreenPoint(CenterPosition);
		}
	}

	Vector3 ViewportPoint {
		get {
			return CurrentCamera.WorldToViewportPoint(CenterPosition);
		}
	}


	void Start () {
		link = GetComponentsInChildren<SpaceLink>(true)[0];
		link.Link = new GameObject("DeathUILink").transform;
		linkTransform = link.Link.transform;
	}

	void OnEnable () {
		transform.localPosition = Vector3.zero;
	}

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		string eventType = (string)logicEvent["Type"];
		switch(eventType)
		{
		case "Notification":
			HandleNotification(logicEvent);
			break;
		}
	}
	
	void HandleNotification(CustomEvent logicEvent)
	{
		
		string notifType = (string)logicEvent["Notification"];
		switch(notifType)
		{
		case "Display":
			HandleDisplay(logicEvent);
			break;
		}
	}

	void HandleDisplay(CustomEvent logicEvent)
	{
		string tempListenID = string.Empty;
		if (logicEvent.ContainsKey("Channel"))
		{
			tempListenID = (string)logicEvent["Channel"];
		}

		if (linkTransform != null) {
			// An empty Channel accepts every display, and an event with no Channel key matches
			// only an empty Channel.
			if (tempListenID == Channel || Channel == string.Empty) {
				foreach (Transform child in transform) {
					Vector3 rotatedPoint = WorldPoint;
					transform.position = rotatedPoint;
					child.rotation = Quaternion.LookRotation(rotatedPoint - CurrentCamera.transform.position);
				}
			}
		}
	}
}
