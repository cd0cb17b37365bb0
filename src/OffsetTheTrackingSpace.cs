using UnityEngine;

/// <summary>
/// Keeps the parent transform pushed back along its own forward direction by Offset.
/// </summary>
public class OffsetTheTrackingSpace : MonoBehaviour {

	Transform trackingSpace;
	Vector3 offsetPosition;
	public float Offset = 3.0f;
	// Use this for initialization
	void Start () {
	  trackingSpace = transform.parent;
	}
	
    // Called at the end of each frame
	void LateUpdate () {
	  // Takes the parent's world forward but writes its local position. With Offset 3 and forward
	  // (0,0,1), the parent ends at (0,0,-3).
	  Vector3 forward = trackingSpace.forward;
	  offsetPosition = forward*(-Offset);
	  trackingSpace.localPosition = offsetPosition;
	}
}
