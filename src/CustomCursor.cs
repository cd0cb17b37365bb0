/*
 * Drives a gaze cursor that fills, locks and then slides toward path nodes to pick a choice. Logic
 * "Fill" and "Empty" actions set Filling, which drives the animator's "filled" bool. Once the
 * animator rests in the filled state, Update broadcasts Cursor=Filled once, anchors
 * RestrictedCursorPosition at the cursor and rebuilds centerNode there. While locked, each frame
 * moves the cursor along the screen-space line from the anchor toward the node nearest the
 * camera's look point, at a fixed depth of 0.62. Reaching a node other than the centre broadcasts
 * a Choice selection and raises CancelChoice, whose handling calls Reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CustomCursor : JayObject
{
	public bool Active = true;
	public System.Collections.Generic.List<Node> PathNodes;
	public Node centerNode;
	public Node prevNode;
	public Node nextNode;

	Vector3 currentPosition;
	Vector3 desiredPosition;

	public AudioClip cancelSound;
	public AudioClip fillingSound;
	public AudioClip confirmSound;
	public AudioClip deselectSound;

	Material m;
	Transform trans;

	public string CursorFilledAnimationStateName = "cursor_filled";

	public string CursorEmptyAnimationStateName = "cursor_empty";

	
	bool restrictMovement;
	public Vector3 RestrictedCursorPosition;

	bool AlreadySelected;



	/// <summary>
	/// The point 10 units along the camera's forward axis, projected to screen space; this is where
	/// the view is looking.
	/// </summary>
	Vector3 ScreenLookPos {
		get {
			return CurrentCamera.WorldToScreenPoint(CurrentCamera.transform.position + CurrentCamera.transform.forward * 10);
		}
	}

	Vector3 WorldLookPos {
		get {
			return CurrentCamera.transform.position + CurrentCamera.transform.forward * 10;
		}
	}
	
	/// <summary>
	/// Lerp clamps its factor to 0..1, so the result lies on the anchor-to-node segment at the
	/// cursor's distance from the anchor, capped at the node. For example, anchor (0,0), node
	/// (100,0) and cursor (30,40) give a factor of 50/100 and the result (50,0).
	/// </summary>
	Vector3 LimitCursor(Vector3 cursorPos) {
		Vector3 circleCenter = CurrentCamera.WorldToScreenPoint(RestrictedCursorPosition);
		Vector3 cursorPosition = cursorPos;
		Vector3 intersectingPoint = CurrentCamera.WorldToScreenPoint(ClosestNode.NodePos);

		Vector2 circleCenterToCursor = cursorPosition - circleCenter;
        Vector2 circleCenterToIntersectingPoint = intersectingPoint - circleCenter;

		float distanceCircleCenterToCursor = circleCenterToCursor.magnitude;
		float distanceCircleCenterToIntersectingPoint = circleCenterToIntersectingPoint.magnitude;

		float limitFactor = distanceCircleCenterToCursor/distanceCircleCenterToIntersectingPoint;

		var newCurPosSca = Vector3.Lerp(circleCenter, intersectingPoint, limitFactor);
		return newCurPosSca;	

	}


	/// <summary>
	/// Projects the anchor-to-look vector onto the anchor-to-node direction in screen space, then
	/// keeps only that projection's length. Because a magnitude is never negative, looking away
	/// from the node still moves the cursor toward it, never past the node.
	/// </summary>
	Vector3 DesiredNodePos(Node destinationNode) {
		if(destinationNode != null) {

			var projectionOfReticleOnNodeDirection = Vector3.Project(ScreenLookPos - CurrentCamera.WorldToScreenPoint(RestrictedCursorPosition), CurrentCamera.WorldToScreenPoint(destinationNode.NodePos) - CurrentCamera.WorldToScreenPoint(RestrictedCursorPosition));
			
			projectionOfReticleOnNodeDirection += CurrentCamera.WorldToScreenPoint(RestrictedCursorPosition);

			Vector3 circleCenter = CurrentCamera.WorldToScreenPoint(RestrictedCursorPosition);
			Vector3 cursorPosition = projectionOfReticleOnNodeDirection;
			Vector3 intersectingPoint = CurrentCamera.WorldToScreenPoint(destinationNode.NodePos);

			Vector2 circleCenterToCursor = cursorPosition - circleCenter;
			Vector2 circleCenterToIntersectingPoint = intersectingPoint - circleCenter;
			
			float distanceCircleCenterToCursor = circleCenterToCursor.magnitude;
			float distanceCircleCenterToIntersectingPoint = circleCenterToIntersectingPoint.magnitude;
			// When the anchor and the node coincide on screen the ratio would divide by zero, so
			// the cursor's current screen position is returned and it stays put.
			if(distanceCircleCenterToIntersectingPoint == 0) return CurrentCamera.WorldToScreenPoint(trans.position);
			float limitFactor = distanceCircleCenterToCursor/distanceCircleCenterToIntersectingPoint;

			var newCurPosSca = Vector3.Lerp(circleCenter, intersectingPoint, limitFactor);
			
			projectionOfReticleOnNodeDirection = newCurPosSca;

			
			return projectionOfReticleOnNodeDirection;
		}


		return trans.position;	
	}
	
	/// <summary>
	/// Picks the PathNodes entry nearest the world look point; on a tie the earlier entry wins. An
	/// empty list yields centerNode.
	/// </summary>
	Node ClosestNode {
		get {
			float min = float.MaxValue;
			Node ret = centerNode;
			for(int i = 0;i < PathNodes.Count;i++) {
				float d = Vector3.Distance(WorldLookPos, PathNodes[i].NodePos);
				if(d < min) {
					min = d;
					ret = PathNodes[i];
				}
			}
			if(PathNodes.Count == 0) return centerNode;
			return ret;
		}
	}
	
	public bool RestrictMovement {
		get {
			return restrictMovement;
		}
		// Turning restriction on captures the current world point as the anchor; turning it off
		// leaves the old anchor in place.
		set {
			restrictMovement = value;
			if(restrictMovement) {
				RestrictedCursorPosition = WorldPoint;
			}
		}
	}

	
	bool filling;
	public bool Filling {
		get {
			return filling;
		}
		set {
			filling = value;
			ObjectAnimator.SetBool("filled", filling);
			// Only a change to true on a cursor that is not yet filled broadcasts UIBeginFill. Any
			// other assignment, including false, broadcasts UIEndFill, so Reset and "Empty" always
			// broadcast it.
			if(value && !IsFilled) {
				RaiseUINotification("UIBeginFill");
			}
			else {
				RaiseUINotification("UIEndFill");
			}

			
		}
	}


	public bool IsFilled {
		get {
			// True only once layer 0 has finished transitioning into the filled state. Each true
			// read also broadcasts UIEndFill, so extra reads add extra notifications.
			bool ret = (!ObjectAnimator.IsInTransition(0) && ObjectAnimator.GetCurrentAnimatorStateInfo(0).IsName(CursorFilledAnimationStateName));
			if(ret) {
				RaiseUINotification("UIEndFill");
			}
			return ret;
		}
	}

	bool EmittedFilledEvent;

	Camera currentCamera;


	public Camera CurrentCamera {
		get {
			if(currentCamera == null) {
				// Resolved once and cached; EmittionEnabled picks the CameraLeft-tagged camera,
				// otherwise the CameraRight one.
				currentCamera = (EmittionEnabled ? GameObject.FindGameObjectWithTag("CameraLeft") : GameObject.FindGameObjectWithTag("CameraRight")).GetComponent<Camera>();
			}
		    
			return currentCamera;
		}
	}

	public Vector3 WorldPoint {
		get { return trans.position; }
	}

	Vector3 ScreenPoint {
		get { return CurrentCamera.WorldToScreenPoint(RestrictedCursorPosition); }
	}

	Vector3 ViewportPoint {
		get { return CurrentCamera.WorldToViewportPoint(RestrictedCursorPosition); }
	}

	/// <summary>
	/// Clears the fill, selection and lock state, then places the cursor at local z 260 and adjusts
	/// it to the fixed 0.62 depth. It reads trans, so it needs Start to have run first.
	/// </summary>
	void Reset() {
		Filling = false;
		AlreadySelected = false;
		EmittedFilledEvent = false;
		RestrictMovement = false;

		transform.localPosition = new Vector3(0.0f, 0.0f, 260);

		trans.position = UIHelper.GetZConstantDesiredPosition(trans.position, CurrentCamera, 0.62f);
		ObjectAnimator.SetTrigger("reset");
	}

	void RaiseFilledEvent() {
		NotificationEvent ne = new NotificationEvent("Cursor");
		ne["Cursor"] = "Filled";
		CustomEventStream.Instance.Broadcast(ne, "Logic");
		// This flag keeps Update from repeating the event until Reset clears it.
		EmittedFilledEvent = true;

		ObjectAnimator.SetTrigger("blip");
	}

	
	void Start()
	{
		// trans is cached before Reset or any position helper reads it.
		trans = transform;

		// The initial centre node sits at the starting position, and prev and next both point at
		// it until they are changed.
		centerNode = new Node(CurrentCamera, trans.position, "center");
		prevNode = centerNode;
		nextNode = centerNode;

		if(!Active) {
			foreach(Transform t in transform) {
				t.gameObject.SetActive(false);
			}
		}

		// In MainMenu the cursor is reset a second time one frame later; in Gameplay it is placed
		// before the common Reset below.
		if(Application.loadedLevelName == "MainMenu")
		{
			StartCoroutine(MainMenuStartEmmergencyCursorHack());
		}
		else if (Application.loadedLevelName == "Gameplay")
		{
			transform.localPosition = new Vector3(0.0f, 0.0f, 260);
			
			trans.position = UIHelper.GetZConstantDesiredPosition(CurrentCamera.ScreenToWorldPoint(transform.position), CurrentCamera, 0.62f);
		}

		Reset();
	}

	IEnumerator MainMenuStartEmmergencyCursorHack()
	{
		yield return null;
		Reset();
	}

	/// <summary>
	/// AlreadySelected blocks further selections until Reset runs after the CancelChoice raised
	/// here. Only the ID "yup" plays the confirm sound; any other ID plays the cancel sound.
	/// </summary>
	void RaiseChoiceSelectEvent(Node n) {
		NotificationEvent ne = new NotificationEvent("Selection");
		ne["Selection"] = "Choice";
		ne["Choice"] = n.ID;
		CustomEventStream.Instance.Broadcast(ne, "Logic");

		RaiseCancelChoiceEvent();

		AlreadySelected = true;
		ObjectAnimator.SetTrigger("endblip");

		if (n.ID == "yup")
		{
			PlayAudio(confirmSound, false);
		}
		else
		{
			PlayAudio(cancelSound, false);
		}


	}

	void Update() {
		// EmittedFilledEvent is checked first, so once the event has been sent IsFilled is no
		// longer read and its UIEndFill side effect stops.
		if(!EmittedFilledEvent && Active && Filling && IsFilled) {
			RaiseFilledEvent();
			RestrictMovement = true;
			// The centre node is rebuilt at the lock point, the same spot as the new anchor, so
			// looking back toward it returns the cursor to the centre.
			centerNode = new Node(CurrentCamera, trans.position, "center");
		}

		if(RestrictMovement) {
			float dist = Vector3.Distance(trans.position, ClosestNode.NodePos);

			float distThreshold = 0.05f;

			// Within 0.05 world units the cursor snaps onto the node; farther away it keeps
			// following the projected path.
			if(dist < distThreshold) {
				Debug.Log("D<Comp "+dist);

				trans.position = UIHelper.GetZConstantDesiredPosition(ClosestNode.NodePos, CurrentCamera, 0.62f);

				// The distance is checked again after the depth adjustment, and resting on the
				// centre node never selects.
				if(!AlreadySelected && Vector3.Distance(trans.position, ClosestNode.NodePos) < 1.0f && ClosestNode != centerNode)
					RaiseChoiceSelectEvent(ClosestNode);
			}
			else {
				Vector3 desiredNodePos = CurrentCamera.ScreenToWorldPoint(DesiredNodePos(ClosestNode));

				trans.position = UIHelper.GetZConstantDesiredPosition(desiredNodePos, CurrentCamera, 0.62f);

			}
		}
	}

	public override void LogicEventHandler(CustomEvent logicEvent) {
		if(logicEvent.ContainsKey("Action") && (string)logicEvent["Action"] == "Fill") {
			Filling = true;
		} else if(!RestrictMovement && logicEvent.ContainsKey("Action") && (string)logicEvent["Action"] == "Empty") {
			Filling = false;
			ObjectAnimator.SetTrigger("reset");
		} else if(logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "CancelChoice") {
			Reset();
		}

		if(logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "EnableCursor") {
			Reset();

			Active = true;

			foreach(Transform t in transform) {
				t.gameObject.SetActive(true);
			}
		}

		if(logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "DisableCursor") {
			Reset();
			Active = false;

			foreach(Transform t in transform) {
				t.gameObject.SetActive(false);
			}
		}
		
		// Sounds play only while Active; the enable and disable branches above have already
		// updated that flag.
		if(Active) {
		    if (logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "UIDeselect")
		    {
		        PlayAudio(deselectSound, false);
		    }
		    
		    
			if(logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "UICancel") {
				PlayAudio(cancelSound, false);
			}
			
			if(logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "UIConfirm") {
				PlayAudio(confirmSound, false);
			}
			
			if(logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "UIBeginFill") {
				PlayAudio(fillingSound, true);
			}
			
			if(logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "UIEndFill") {
				StopAudio();
			}
		}
	}

	private void PlayAudio(AudioClip clip, bool loop) {
		// A looping clip replaces the source's clip, while a one-shot plays over it and leaves the
		// clip unchanged; StopAudio depends on this difference.
		if(loop) {
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().clip = clip;
			GetComponent<AudioSource>().Play();
		}
		else {
			GetComponent<AudioSource>().PlayOneShot(clip);
		}
    }

    private void StopAudio() {
        // It stops only when the current clip is the filling sound, matched by name, so one-shots
        // keep playing and repeated calls do nothing once the clip is cleared.
        if (GetComponent<AudioSource>().clip != null && GetComponent<AudioSource>().clip.name == fillingSound.name)
        {
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = null;
        }
	}


	private void RaiseCancelChoiceEvent() {
		var ne = new NotificationEvent("CancelChoice");
		AsyncRaiseLogicEvent(ne, "Logic");
	}

	private void RaiseUINotification(string s) {
		var ne = new NotificationEvent(s);
		CustomEventStream.Instance.Broadcast(ne, "Logic");
	}
}
