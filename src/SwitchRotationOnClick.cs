/*
 * On each new first touch, turns this object to the negated Y and Z of its Sensor's local angles,
 * with X reset to zero.
 */
using UnityEngine;

public class SwitchRotationOnClick : MonoBehaviour 
{
	private Transform netTransform;
	private Transform sensorTransform;

	void Start()
	{
		// Looked up once in Start, so a Sensor must be on this object or a child by then.
		Sensor sensor = GetComponentInChildren<Sensor> ();
		this.sensorTransform = sensor.transform;
		this.netTransform = transform;
	}

	void Update()
	{
		if (Input.touchCount > 0) 
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began) 
			{
				var sensorAngles =  sensorTransform.localEulerAngles;
				netTransform.rotation = Quaternion.Euler(0, -(sensorAngles.y), -(sensorAngles.z));
			}
		}
	}
	
}
