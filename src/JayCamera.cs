/*
 * Drives this object's world rotation from the device gyroscope attitude, reapplied in every
 * LateUpdate.
 */
using UnityEngine;

public class JayCamera : MonoBehaviour
{
	private Quaternion Rotation
	{
		get
		{
			return this.objectTransform.rotation;
		}
		set
		{
			Quaternion rotation = value;
			// Post-multiplies by a fixed turn, then negates and reorders components to map the
			// gyro attitude into the rotation given to the transform.
			rotation *= Quaternion.Euler(90f, 0f, 90f);
            rotation = new Quaternion(rotation.x, rotation.y, -rotation.z, -rotation.w);
			rotation = new Quaternion(rotation.z, rotation.x, rotation.y, rotation.w);
			rotation = new Quaternion(rotation.z, -rotation.x, -rotation.y, rotation.w);
			this.objectTransform.rotation = rotation;
		}
	}
	
	private void Start()
	{
		Input.gyro.enabled = true;
		this.objectTransform = base.transform;
	}
	
	private void LateUpdate()
	{
		this.Rotation = Input.gyro.attitude;
	}
	
	private Transform objectTransform;
}
