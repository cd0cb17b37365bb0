/*
 * Each frame, once the object's z passes range, moves it teleportRange forward along x and range
 * back along z. It then broadcasts a Teleported notification on the Logic channel.
 */
using UnityEngine;

public class Teleport : LogicSpeaker {
	
	private Transform objectTransform;
	public int range = 64;
	public int teleportRange = 40;
	public int AreaCount = 6;
	
	private Transform ObjectTransform
	{
		get
		{
			if (objectTransform == null)
			{
				objectTransform = transform;
			}
			
			return objectTransform;
		}
	}
	
	private Vector3 Position
	{
		get
		{
			return ObjectTransform.position;
		}
		
		set
		{
			ObjectTransform.position = value;
		}
	}
	

	// Update is called once per frame
	void Update () {
		if (Position.z > range) {
			// With the defaults, at z = 65 the position goes from (x, y, 65) to (x + 40, y, 1), so
			// the check fails on the next frame.
			Position = Position+new Vector3(teleportRange, 0, -range);
			CustomEvent notification = new CustomEvent();
			notification["Type"] = "Notification";
			notification["Notification"] = "Teleported";
			
			CustomEventStream.Instance.Broadcast(notification, "Logic");
		}
	}
}
