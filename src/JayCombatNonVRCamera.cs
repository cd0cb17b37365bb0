/*
 * Maps the gyroscope attitude onto this object's local rotation, either every frame when Passive
 * is false or whenever Rotate is called. It can smooth the result by averaging a queue of recent
 * samples.
 */
using System.Collections.Generic;
using UnityEngine;

public class JayCombatNonVRCamera : MonoBehaviour
{
	public bool Passive = true;
	public bool UseQueue;
	public float QueueLength = 20f;
	
	private Quaternion Rotation
	{
		get
		{
			return this.objectTransform.localRotation;
		}
		set
		{
			Quaternion localRotation = value;
			localRotation *= Quaternion.Euler(90f, 0f, 90f);
            localRotation = new Quaternion(localRotation.y, -localRotation.z, localRotation.x, -localRotation.w);
            localRotation = new Quaternion(localRotation.x, -localRotation.y, -localRotation.z, localRotation.w);
            localRotation *= Quaternion.Euler(0f, 0f, 180f);
			if (this.UseQueue)
			{
				this.SavedQuaternions.Enqueue(localRotation);
				this.objectTransform.localRotation = this.AverageRotation;
			}
			else
			{
				this.objectTransform.localRotation = localRotation;
			}
		}
	}
	
	private Quaternion AverageRotation
	{
		get
		{
			float sampleCount;
			// Once the queue holds QueueLength samples, the oldest is removed and used as the
			// start value. The count then stays below QueueLength between reads, while each
			// average still spans QueueLength samples.
			if (this.SavedQuaternions.Count >= this.QueueLength)
			{
				sampleCount = 1;
			}
			else
			{
				sampleCount = 0;
			}
			Quaternion average = this.SavedQuaternions.Count >= this.QueueLength ? this.SavedQuaternions.Dequeue() : this.SavedQuaternions.Peek();
			foreach (Quaternion to in this.SavedQuaternions)
			{
				// Weights of 1/n give an equal-weight mean. With samples a, b and c below the
				// limit, a is lerped with itself at 1, then with b at 1/2, then with c at 1/3.
				average = Quaternion.Lerp(average, to, 1f / (sampleCount += 1f));
			}
			return average;
		}
	}
	
	private void Start()
	{
		Input.gyro.enabled = true;
		this.objectTransform = base.transform;
	}
	
	public void Rotate()
	{
		this.Rotation = Input.gyro.attitude;
	}
	
	private void LateUpdate()
	{
		if (!this.Passive)
		{
			this.Rotate();
		}
	}
	
	private Transform objectTransform;
	
	private Queue<Quaternion> SavedQuaternions = new Queue<Quaternion>();
}
