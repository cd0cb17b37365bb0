/*
 * A UI bar that grows from zero to ResultSize over GrowthDuration, then spawns choicePrefab on its
 * top edge and adds a path node to the sibling CustomCursor. Every frame it is re-placed from the
 * world point it started at, seen through the chosen camera. Once that point leaves the central
 * viewport band, it broadcasts UIDeselect and CancelChoice on the Logic stream. Handling
 * CancelChoice tears it down: every spawned choice is destroyed, and then the bar's own
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(RectTransform))]
public class ChoiceBar : LogicListener 
{
	public const string CancelChoieEventKey = "CancelChoice";

	#region Public Variable

	public Vector2 ResultSize;
	public float Rotation;
	public float GrowthDuration;
	public string choiceID;

	#endregion

	#region Cached/Private Variable

	private float timePassed;
	private RectTransform trans;
	private CustomCursor cursor;
	private bool growing = true;
	private HashSet<GameObject> choices = new HashSet<GameObject>();
	public GameObject choicePrefab;
	private Transform mainCameraWrapperTransform;
	private Transform MainCameraWrapperTransform
	{
		get
		{
			if (mainCameraWrapperTransform == null)
			{
				mainCameraWrapperTransform = transform;
			}
			return mainCameraWrapperTransform;
		}
	}
	private Camera currentCamera;
	private Camera CurrentCamera
	{
		get
		{
			if (currentCamera == null)
			{
				// Looked up by tag once and then cached: CameraLeft when EmittionEnabled is true,
				// CameraRight otherwise.
				currentCamera = (EmittionEnabled ? GameObject.FindGameObjectWithTag("CameraLeft") : GameObject.FindGameObjectWithTag("CameraRight")).GetComponent<Camera>();
			}
			return currentCamera;
		}
	}
	private Quaternion CameraInitialRotation;
	private Vector3 InitialWorldPosition;

	#endregion

	#region Computed Property

	private Vector3 ScreenPoint
	{
		get
		{
			return CurrentCamera.WorldToScreenPoint(InitialWorldPosition);
		}
	}

	private Vector3 ViewportPoint
	{
		get
		{
			return CurrentCamera.WorldToViewportPoint(InitialWorldPosition);
		}
	}

	#endregion
	
	private void Start()
	{
		trans = (RectTransform)transform;
		trans.localScale = new Vector3(5, 5, 1);
		// The start position is captured once; Update keeps projecting from it, not from the
		// moving transform.
		InitialWorldPosition = trans.position;
		cursor = transform.parent.GetComponentInChildren<CustomCursor>();
	}

	private void Update()
	{
		if (growing)
		{
			// Grow returns false on the first frame whose timePassed exceeds GrowthDuration, and
			// growing stays false after that, so DisplayChoice runs once.
			growing = Grow();
			if (growing == false)
			{
				DisplayChoice();
			}
		}
		trans.position = UIHelper.GetZConstantDesiredPosition(InitialWorldPosition, CurrentCamera, 0.62f);

		if (IsOutOfScreen())
		{
			RaiseCancelChoiceEvent();
		}
	}

	/// <summary>
	/// A point outside 0.1–0.9 on either viewport axis counts as off-screen. For example, y = 0.95
	/// raises UIDeselect here and returns true, and Update then raises CancelChoice.
	/// </summary>
	private bool IsOutOfScreen ()
	{
		var viewportPoint = ViewportPoint;
		if (viewportPoint.y > 0.9f || viewportPoint.y <0.1f)
		{
			RaiseDeselectEvent();
			return true;
		}
		else if (viewportPoint.x > 0.9f || viewportPoint.x <0.1f)
		{
			RaiseDeselectEvent();
			return true;
		}
		// is in range
		return false;
	}

	private void RaiseDeselectEvent ()
	{
		var e = new NotificationEvent ("UIDeselect");
		CustomEventStream.Instance.Broadcast (e, "Logic");
	}

	private void RaiseCancelChoiceEvent ()
	{
		var e = new NotificationEvent (CancelChoieEventKey);
		CustomEventStream.Instance.Broadcast (e, "Logic");
	}

	private bool Grow()
	{
		timePassed += Time.deltaTime;
		// Lerp clamps its factor. With GrowthDuration 0.5, the size is half of ResultSize after
		// 0.25 s and stays at ResultSize after 0.5 s.
		trans.sizeDelta = Vector2.Lerp(Vector2.zero, ResultSize, timePassed / GrowthDuration);
		return timePassed <= GrowthDuration;
	}

	/// <summary>
	/// Instantly resets the bar back to the neutral position.
	/// </summary>
	public void Reset()
	{
		// Unity also calls a method named Reset when the component is reset in the editor.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = new Vector3(1, 1, 1);
	}

	private void DisplayChoice ()
	{
		var choiceObj = GameObject.Instantiate (choicePrefab);
		var choiceTrans = choiceObj.transform as RectTransform;

		// Set that choice to be the child of the cursor, so that it transform correctly.
		const bool WorldSpacePositionStays = false;
		var cursorTrans = cursor.transform as RectTransform;
		// Parenting to the cursor first, without keeping world position, puts the choice in the
		// cursor's space so it can copy the cursor's anchors before it moves under the bar.
		choiceTrans.SetParent (cursorTrans, WorldSpacePositionStays);

		// set the anchor range
		choiceTrans.anchorMax = cursorTrans.anchorMax;
		choiceTrans.anchorMin = cursorTrans.anchorMin;

		// Set that choice to be the chiled of the ChoiceBar, so that it will follow the bar's transform.
		choiceTrans.SetParent (transform);


		//Set the image to the top of the choicebar and scaled
		const float halfOfParent = 0.5f;
		// Anchors at (0.5, 1) pin the choice to the middle of the bar's top edge. Once
		// anchoredPosition is zeroed, its pivot sits exactly there.
		choiceTrans.anchorMax = new Vector2 (halfOfParent, 1);
		choiceTrans.anchorMin = new Vector2 (halfOfParent, 1);
	

		// images are always square
		float correctSize = Mathf.Max(choiceTrans.sizeDelta.x, choiceTrans.sizeDelta.y);
		// The longer side wins, so an 80×60 prefab becomes 80×80.
		choiceTrans.sizeDelta = new Vector2 (correctSize, correctSize);

		// Zero out the position.
		choiceTrans.anchoredPosition = default(Vector3);
		choiceTrans.localScale = new Vector3 (1, 1, 1);

		// Post hook script
		var locker = choiceObj.AddComponent<LockUIToWorldPosition>();
		// LockUIToWorldPosition receives the same camera and the choice's world position after
		// placement.
		locker.cam = CurrentCamera;
		locker.worldPosition = choiceTrans.position;

		// Display the cursor over thier head
		cursor.PathNodes.Add(new Node(CurrentCamera, choiceTrans.position, choiceID));
		// Moving the cursor to the last sibling draws it after, and so above, its siblings.
		cursor.transform.SetAsLastSibling();
		choices.Add(choiceObj);
	}

	public override void LogicEventHandler (CustomEvent logicEvent)
	{
		// Any CancelChoice notification that reaches this handler tears the bar down, including
		// one this bar raised itself from Update.
		if (gameObject != null && logicEvent.ContainsKey ("Notification") && (string)logicEvent ["Notification"] == CancelChoieEventKey) 
		{
			Terminate ();

			foreach (var choice in choices)
			{
				Destroy(choice);
			}
			choices.Clear();
			// destroy self
			Destroy (gameObject);
		}
	}
}
