using UnityEngine;
using System.Collections;

public class Wind : MonoBehaviour 
{
	#region NESTED CLASSES
	private enum State 
	{ 
		NULL,
		StartUp,
		Recovery, 
	}
	#endregion

	#region PUBLIC VARIABLES
	public Vector3 Direction;
	public float MaxSpeed = 2f;
	public float BuildSpeedRate = 1f;
	public float DecaySpeedRate = 1f;
	#endregion

	#region PRIVATE VARIABLES
	private float speed;
	private Baselamper targetlamper;
	private State state;
	#endregion

	void Update ()
	{
		if (targetlamper != null)
		{
		}
	}

	IEnumerator Start ()
	{
		// Speed builds up while the state stays StartUp; a trigger exit sets Recovery, which ends
		// this loop on its next frame.
		while (speed < MaxSpeed)
		{
			if (state != State.StartUp)
			{
				//Coroutine was stopped by entity that triggered the stop somewhere else
				yield break;
			}
			speed += BuildSpeedRate * Time.deltaTime;
			yield return null;
		}

		speed = MaxSpeed;
	}

	IEnumerator Stop ()
	{
		while (speed > 0)
		{
			if (state != State.Recovery)
			{
				//Coroutine was stopped by entity that triggered the stop somewhere else
				yield break;
			}
			speed -= DecaySpeedRate * Time.deltaTime;
			yield return null;
		}

		// After decay, speed settles at zero, so the next entry builds it up again.
		speed = 0f;
		targetlamper = null;
	}

	#region COLLISION EVENTS
	void OnTriggerEnter (Collider other)
	{
		// The Baselamper is looked up on the collider's root, so any child collider of the lamper
		// counts.
		Baselamper lamper = other.transform.root.GetComponent<Baselamper>();
		if (lamper != null)
		{
			targetlamper = lamper;
			state = State.StartUp;
			StartCoroutine(Start());
		}
	}

	void OnTriggerExit (Collider other)
	{
		// Only the lamper that entered can start the decay.
		if (targetlamper != null && other.transform.root == targetlamper.transform)
		{
			state = State.Recovery;
			StartCoroutine(Stop());
		}
	}
	#endregion
}
