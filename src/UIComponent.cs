using Norlanor.Framework;
using DL;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/*
The aim of this component is to attach it to some user sensitive object
and broadcast generic input (InputEventType) to the upper abstraction layers, and so the upper
layers will decide what to do with what the user has done.

The user can tap or click on the object, or press on it. The user can also swipe on the object.
*/
public class UIComponent : MonoBehaviour
{
	public delegate bool UIComponentCheck ();
	public delegate void UserEvent ();
	public delegate void InputHandler(CustomEvent detail);
	/// <summary>
	/// Swipe is the fallback when no direction passed the tolerance.
	/// </summary>
	public enum InputEventType { Click, Swipe, SwipeUp, SwipeDown, SwipeLeft, SwipeRight, Press};
	public event InputHandler InputEvent;

	protected UIComponentCheck IsClicked;
	protected UIComponentCheck IsDown;
	protected UIComponentCheck IsUp;
	protected UserEvent OnDown;
	protected UserEvent OnUp;
	protected Vector3 inputDownLocation;
	protected Vector3 inputUpLocation;

	// character box size (4 character), that how much the user can skip a tile
	public const float DEFAULT_SWIPE_TOLERANCE = 2f;
	protected float swipeTolerance = DEFAULT_SWIPE_TOLERANCE;

	void Start ()
	{
		Initiate ();
	}

	void Update ()
	{
		Check ();
	}

	protected virtual void Initiate ()
	{
		// Mouse or touch checks are chosen once at start; plugging in a mouse later changes
		// nothing.
		IsClicked = Input.mousePresent ?
			new UIComponentCheck (IsMouseClicked) : new UIComponentCheck (IsTapped);
		IsDown = Input.mousePresent ?
			new UIComponentCheck (IsMouseDown) : new UIComponentCheck (IsFingerDown);
		IsUp = Input.mousePresent ?
			new UIComponentCheck (IsMouseUp) : new UIComponentCheck (IsFingerUp);
		OnDown = Input.mousePresent ?
			new UserEvent (OnMouseDown) : new UserEvent (OnTouchStart);
		OnUp = Input.mousePresent ?
			new UserEvent (OnMouseUp) : new UserEvent (OnTouchEnd);
	}

	// Almost the entire work of this component is done here
	protected virtual void Check ()
	{
		// simulate user press with touch start
		if (IsDown ())
		{
			// Down and up are exclusive in one frame; a press and release in one frame counts only
			// as down.
			OnDown ();
		}
		/* simulate touch end and if the accumulated change is:
		 * bigger than a threshold -> swpie
		 * smaller with the same direction -> click
		 */ 
		else if (IsUp ())
		{
			OnUp ();
			// Both checks run on release; a swipe still tries the click check too, so one release
			// can raise two events.
			bool wasUIHit = CheckSwipe ();
			wasUIHit = wasUIHit || CheckClick ();
			// Locations reset to zero after every release so a stale press cannot feed the next
			// swipe.
			ClearInputLocations ();
		}
	}

	protected virtual bool CheckSwipe ()
	{
		bool wasUIHit = false;
		// First check if the swipe has hit the UI and valid
		if (IsHitting (inputDownLocation) && IsHitting (inputUpLocation)
			&& IsSwiped (inputDownLocation, inputUpLocation))
		{
			DeLogger.Debug ("Swiped","UIComponent");
			// save the swipe direction
			InputEventType swipeDirection = 
				GetSwipeDirection (inputDownLocation, inputUpLocation);
			CustomEvent detail = new CustomEvent ();
			detail["UIComponent"] = gameObject;
			detail["InputEventType"] = swipeDirection;
			RaiseInputEvent (detail);
			wasUIHit = true;
			OnSwipe ();
		}
		return wasUIHit;
	}

	protected virtual bool CheckClick ()
	{
		bool wasUIHit = false;
		// Clicks are raised only when someone is subscribed; swipes are raised regardless.
		if (IsClicked () && InputEvent != null)
		{
			DeLogger.Debug ("Clicked","UIComponent");
			CustomEvent detail = new CustomEvent ();
			detail["UIComponent"] = gameObject;
			detail["InputEventType"] = InputEventType.Click;
			// Clicks also carry the raw start and end locations; swipes carry only the direction.
			detail["TouchStart"] = inputDownLocation;
			detail["TouchEnd"] = inputUpLocation;
			RaiseInputEvent (detail);
			wasUIHit = true;
			OnClick ();
		}
		return wasUIHit;
	}

	// Raises the input event.
	// A logic prefab can hook to this class and read the events
	protected virtual void RaiseInputEvent (CustomEvent detail)
	{
		if (InputEvent != null)
			InputEvent (detail);
	}

	protected virtual void OnClick ()
	{
	}

	protected virtual void OnSwipe ()
	{
	}

	protected virtual void ClearInputLocations ()
	{
		inputDownLocation = Vector3.zero;
		inputUpLocation = Vector3.zero;
	}

	protected virtual bool IsMouseDown ()
	{
		return Input.GetMouseButtonDown (0);
	}

	protected virtual bool IsMouseUp ()
	{
		return Input.GetMouseButtonUp (0);
	}

	protected virtual bool IsFingerDown ()
	{
		// Only the first touch is tracked; other fingers are ignored.
		return IsUserTapping () &&
			Input.GetTouch (0).phase == TouchPhase.Began;
	}

	protected virtual bool IsFingerUp ()
	{
		return IsUserTapping () &&
			Input.GetTouch (0).phase == TouchPhase.Ended;
	}

	protected virtual void OnTouchStart ()
	{
		if (IsUserTapping ())
			inputDownLocation = Input.GetTouch (0).position;
	}

	protected virtual void OnTouchEnd ()
	{
		if (IsUserTapping ())
			inputUpLocation = Input.GetTouch (0).position;
	}

	protected virtual void OnMouseDown ()
	{
		inputDownLocation = Input.mousePosition;
	}

	protected virtual void OnMouseUp ()
	{
		inputUpLocation = Input.mousePosition;
	}

	protected virtual bool IsSwiped (Vector3 from, Vector3 to)
	{
		float xDistance = to.x - from.x;
		float xAbs = Mathf.Abs (xDistance);
		float yDistance = to.y - from.y;
		float yAbs = Mathf.Abs (yDistance);
		// Horizontal wins only when strictly larger; equal X and Y movement falls to the vertical
		// test.
		bool wasHorizontalSwipe = ((xAbs > yAbs) && xAbs > swipeTolerance);
		// Example with tolerance 2: a move of (3, 1) is horizontal, (1, 1) is no swipe.
		bool wasVerticalSwipe = (!wasHorizontalSwipe && yAbs > swipeTolerance);

		return wasHorizontalSwipe || wasVerticalSwipe;
	}

	protected virtual InputEventType GetSwipeDirection (Vector3 from, Vector3 to)
	{
		float xDistance = to.x - from.x;
		float xAbs = Mathf.Abs (xDistance);
		float yDistance = to.y - from.y; 
		float yAbs = Mathf.Abs (yDistance);
		// Repeats the IsSwiped test so the direction matches the swipe decision.
		bool wasHorizontalSwipe = ((xAbs > yAbs) && xAbs > swipeTolerance);
		bool wasVerticalSwipe = (!wasHorizontalSwipe && yAbs > swipeTolerance);

		InputEventType swipeType = InputEventType.Swipe;
		if(wasHorizontalSwipe)
			swipeType = xDistance > 0 ? InputEventType.SwipeRight : InputEventType.SwipeLeft;
		else if (wasVerticalSwipe)
			swipeType = yDistance > 0 ? InputEventType.SwipeUp : InputEventType.SwipeDown;

		return swipeType;
	}

	protected virtual bool IsMouseClicked ()
	{
		bool wasUIHit = IsMouseLeftButtonClicked () &&
			IsHitting (Input.mousePosition);
		return wasUIHit;
	}

	protected virtual bool IsTapped ()
	{
		bool wasUIHit = IsUserTapping () &&
			IsUserFinishedTapping () && IsHitting (GetTouchLocation ());
		return wasUIHit ;
	}

	protected virtual bool IsMouseLeftButtonClicked ()
	{
		return Input.GetMouseButtonUp (0);
	}

	protected virtual bool IsUserTapping ()
	{
		return Input.touchCount > 0;
	}

	protected virtual bool IsUserFinishedTapping ()
	{
		return Input.GetTouch (0).phase == TouchPhase.Ended;
	}

	protected virtual Vector3 GetTouchLocation ()
	{
		return Input.GetTouch (0).position;
	}

	// Will always return true from now on
	protected virtual bool IsHitting (Vector3 target)
	{
		// Every location counts as hitting this object, so the hit tests in swipe and click always
		// pass.
		return true;
	}
}
