/*
 * Throws this object from its remembered start point along an arc each time a Display notification
 * arrives. It moves the object by hand every frame for LifeTime seconds, with gravity added to its
 * velocity as it goes.
 */
using UnityEngine;
using System.Collections;

public class BonusTextLaunch : LogicListener
{
	public int ListenID;
	public Vector3 LaunchDirection;
	public Vector3 Gravity;
	public float LaunchSpeed;
	public float LifeTime;//In seconds

	private Vector3 velocity;
	private Vector3 StartPosition;
	
	private bool StopRoutine;

	// Use this for initialization
	void Start ()
	{
		StartPosition = transform.position;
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
				// Flipping the flag makes any earlier Launch coroutine see a changed value and
				// stop, so only the newest launch keeps moving the object.
				StopRoutine = !StopRoutine;
				StartCoroutine(Launch());
			break;
		}
	}

	public IEnumerator Launch()
	{
		bool id = StopRoutine;

		transform.position = StartPosition;

		velocity = (transform.TransformDirection(LaunchDirection.normalized) * LaunchSpeed);
		float time = 0;
		while (time < LifeTime && id == StopRoutine)
		{
			time += Time.deltaTime;
			velocity += Gravity * Time.deltaTime;
			
			transform.position += velocity * Time.deltaTime;
			yield return null;
		}
	}
}
