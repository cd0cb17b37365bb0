using UnityEngine;

/// <summary>
/// Display the name of the unselected lamper to be displayed, depending on the state of the lamper
/// </summary>
public class CharacterSelectStateTextControl : MonoBehaviour 
{
	// cache
	private GameObject lockedObject;
	private GameObject unlockedObject;

	// information
	private State currentState;
	private bool show;

	/// <summary>
	/// The state of the lampers's passed
	/// </summary>
	public enum State { Locked, Unlocked, Selected }

	// accessors
	public State CurrentState
	{
		get
		{
			return currentState;
		}
		set
		{
			// State changes only show on screen while the text is shown; otherwise they are stored
			// and applied when ShowText is set true.
			currentState = value;
			if (ShowText)
			{
				ApplyState();
			}
		}
	}

	public bool ShowText
	{
		get 
		{ 
			return show; 
		}
		set
		{
			show = value;
			// Hiding turns off both children whatever the state; Selected also shows neither
			// child.
			if (!show)
			{
				LockedObject.SetActive(false);
				UnlockedObject.SetActive(false);
			}
			else
			{
				ApplyState();
			}
		}
	}

	private void ApplyState()
	{
		switch (CurrentState)
		{
			case State.Locked:
				LockedObject.SetActive(true);
				UnlockedObject.SetActive(false);
				break;
			case State.Unlocked:
				LockedObject.SetActive(false);
				UnlockedObject.SetActive(true);
				break;
			case State.Selected:
				LockedObject.SetActive(false);
				UnlockedObject.SetActive(false);
				break;
		}
		
	}

	// Use this for initialization
	void Start () 
	{
		// Text starts hidden until a caller turns it on.
		ShowText = false;
	}

	/// <summary>
	/// Gets the lock image GameObject
	/// </summary>
	/// <value>The locked gameobject.</value>
	private GameObject LockedObject
	{
		get
		{
			if (lockedObject == null)
			{
				// Assumes a first-level child named "Unlock?" exists; otherwise indexing [0]
				// fails.
				lockedObject = ChildcareHelper.ReturnFirstLevelOfChildrenWithCondition(gameObject, child => child.name == "Unlock?")[0];
			}
			return lockedObject;
		}
	}

	/// <summary>
	/// Gets the unlock image GameObject
	/// </summary>
	/// <value>The unlocked gameobject.</value>
	private GameObject UnlockedObject
	{
		get
		{
			if (unlockedObject == null)
			{
				// Looked up by the child name "Select?", not "Unlock?".
				unlockedObject = ChildcareHelper.ReturnFirstLevelOfChildrenWithCondition(gameObject, child => child.name == "Select?")[0];
			}
			return unlockedObject;
		}
	}
}
