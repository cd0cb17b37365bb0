using UnityEngine;

/// <summary>
/// Forwards Unity trigger and collision callbacks on this object to whatever delegates were
/// subscribed, so other scripts can react without their own collider components.
/// </summary>
public class ColliderScript : MonoBehaviour {

	public delegate void Callback(Transform t);
	
	//Defines a function type that requires a way to find the triggerer, and the source of the trigger
	public delegate void DetailedCallback(Transform t, GameObject source);

	public Callback OnEnter = null;
	public Callback OnStay = null;
	public Callback OnExit  = null;

	//Allows the programmer to pass in a funciton prototype that looks like: ef(Transform objectThatTriggeredMe, GameObject specificColliderAsWellAsTheAddresseeIAmPassingBack)
	public DetailedCallback OnEnterDetailed = null;
	public DetailedCallback OnStayDetailed = null;
	public DetailedCallback OnExitDetailed = null;

	/// <summary>
	/// Allows the script to subscribe to events such as how to handle when the collider is entered or exited
	/// </summary>
	/// <param name="OnEnterCallback"></param>
	/// <param name="OnExitCallback"></param>
	public void Subscribe(Callback OnEnterCallback, Callback OnExitCallback)
	{
		// Null callbacks are skipped so a caller can subscribe to only enter or only exit.
		if (OnEnterCallback != null)
		{
			OnEnter += OnEnterCallback;
		}
		if (OnExitCallback != null)
		{
			OnExit += OnExitCallback;
		}
	}

	/// <summary>
	/// Any of the three callbacks may be null; only the non-null ones are added, and repeated calls
	/// add the same handler again.
	/// </summary>
	public void DetailedSubscribe(DetailedCallback OnEnterCallback, DetailedCallback OnStayCallback, DetailedCallback OnExitCallback)
	{
		//if the enter callback isn't null, add the function to this object's OnEnterCallback
		if (OnEnterCallback != null)
		{ OnEnterDetailed += OnEnterCallback; }

		//if the stay callback isn't null, add the function to this object's OnStayDetailed
		if (OnStayCallback != null)
		{ OnStayDetailed += OnStayCallback; }

		if (OnExitCallback != null)
		{ OnExitDetailed += OnExitCallback; }
	}

	/// <summary>
	/// Handles calling the OnEnter function
	/// </summary>
	/// <param name="other"></param>
	void OnTriggerEnter(Collider other)
	{
		// Both the plain and the detailed delegates fire for the same event; the detailed one also
		// receives this collider's game object as the source.
		if (OnEnter != null)
		{
			OnEnter(other.transform);
		}
		if (OnEnterDetailed != null)
		{ OnEnterDetailed(other.transform, gameObject); }
	}

	/// <summary>
	/// Calls the OnEnter function for OnCollisionEnter (for non-trigger colliders)
	/// </summary>
	/// <param name="other"></param>
	void OnCollisionEnter(Collision other)
	{
		// Non-trigger collisions reuse the same enter delegates, so subscribers cannot tell a
		// trigger from a solid collision.
		if (OnEnter != null)
		{
			OnEnter(other.transform);
		}
		if (OnEnterDetailed != null)
		{ OnEnterDetailed(other.transform, gameObject); }
	}

	/// <summary>
	/// Stay fires every physics step while contact lasts, so handlers here run very often.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (OnStay != null)
		{
			OnStay(other.transform);
		}
		if (OnStayDetailed != null)
		{ OnStayDetailed(other.transform, gameObject); }
	}

	void OnCollisionStay(Collision other)
	{
		if (OnStay != null)
		{
			OnStay(other.transform);
		}
		if (OnStayDetailed != null)
		{ OnStayDetailed(other.transform, gameObject); }
	}

	void OnCollisionExit(Collision other)
	{
		if (OnExit != null)
		{
			OnExit(other.transform);
		}
		if (OnExitDetailed != null)
		{ OnExitDetailed(other.transform, gameObject); }
	}

	/// <summary>
	/// Calls the exit callback when exited
	/// </summary>
	/// <param name="other"></param>
	void OnTriggerExit(Collider other)
	{
		if (OnExit != null)
		{
			OnExit(other.transform);
		}
		if (OnExitDetailed != null)
		{ OnExitDetailed(other.transform, gameObject); }
	}
}
