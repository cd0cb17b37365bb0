/*
 * Each frame while Baselamper.isAlive, this component moves its object toward the transform tagged
 * "LamperTarget" on whichever of the x, y and z axes are switched on, and keeps the other axes
 * where they are. The goal is held near a circle of radiusLimit around the world z axis, and the
 * step is capped at moveYZSpeed per second. CalculateRotation then tilts the object toward the
 * frame's movement. Start must find the tagged target before Update runs.
 */
using UnityEngine;


public class FollowPosition : MonoBehaviour {
	
	Transform followObject;
	Vector3 idealEuler = Vector3.zero;
	Vector3 correctRotation = Vector3.zero;
	Vector3 directionVector = Vector3.zero;
	Vector3 newPosition = Vector3.zero;
	Vector3 oldPosition = Vector3.zero;

	public bool x;
	public bool y;
	public bool z;
	
	public float moveYZSpeed = 1.0f;
	public float moveXSpeed = 5.0f;
	float angleX;
	float angleZ;
	public float radiusLimit = 1.5f;
	float vectorMag;
	
	Vector3 centerPoint = Vector3.zero;
	
	void Start () {
    	followObject = GameObject.FindGameObjectWithTag("LamperTarget").transform;

	}
	
	void Update () {
		if(Baselamper.isAlive){
    		oldPosition = this.gameObject.transform.position; 

		    newPosition.x = x ? followObject.position.x : transform.position.x;

		    newPosition.y = y ? followObject.position.y : transform.position.y;

		    newPosition.z = z ? followObject.position.z : transform.position.z;

		    // Change from the current position to the goal on each axis, with the z part negated,
		    // so a goal further along z gives a negative directionVector.z; CalculateRotation only
		    // reads the signs of x and z here.
		    directionVector = new Vector3(newPosition.x - oldPosition.x, newPosition.y - oldPosition.y, -(newPosition.z - oldPosition.z));

			// The centre sits on the world z axis at the object's own depth; v still carries any z
			// gap between the goal and the object, so that gap counts toward the radius test.
			centerPoint = new Vector3(0, 0, transform.position.z);
			
			Vector3 v = newPosition - centerPoint;
			
			// Saved for CalculateRotation, which scales its tilt by this distance from the axis
			// rather than by the step size.
			vectorMag = v.magnitude;
			
			float moveYZ = moveYZSpeed * Time.deltaTime;
			
			// Example: with radiusLimit 1.5 and a goal at (3, 0, z), posOnCircle is (1.5, 0, z),
			// and the goal is pulled in to at most moveYZ beyond that point, so the object can
			// only creep past the circle.
			if(v.magnitude > radiusLimit){
				
				Vector3 posOnCircle = centerPoint + v.normalized * radiusLimit;
				posOnCircle.z = newPosition.z;

				newPosition = Vector3.MoveTowards(posOnCircle, newPosition, moveYZ);
				
			}
			
		    // One shared step limit for every axis, so a far goal is reached over several frames.
		    transform.position = Vector3.MoveTowards(transform.position, newPosition, moveYZ);

			// Grows by 1/40 per second and stops after passing 20; from the default of 5 that
			// takes about 600 seconds.
			if (moveXSpeed <= 20.0f)
				moveXSpeed += Time.deltaTime / 40.0f;
			
			CalculateRotation();
		}

	}
	
	
	/// <summary>
	/// Tilt angle is 100 × vectorMag, clamped to ±35 degrees. Example: vectorMag 0.2 gives 20
	/// degrees and 0.4 gives 35. A direction component between -0.1 and 0.1 resets that tilt to 0.
	/// Yaw stays fixed at -90.
	/// </summary>
	void CalculateRotation(){

		if(directionVector.z >= 0.1f ){
			
			angleZ = 5.0f * ( vectorMag * 20.0f);
			
			if(angleZ > 35.0f){
				angleZ = 35.0f;
			}
			
		} else if(directionVector.z < -0.1f ) {

			angleZ = -5.0f * ( vectorMag * 20.0f);
			
			if(angleZ < -35.0f){
				angleZ = -35.0f;
			}
			
		} else {
			
			angleZ = 0.0f;
		
		}
		
		if(directionVector.x >= 0.1f ){
			
			angleX = -5.0f * ( vectorMag * 20.0f);
			
			if( angleX < -35.0f){
				angleX = -35.0f;
			}
					
		} else if(directionVector.x < -0.1f ){
			
			angleX = 5.0f * ( vectorMag * 20.0f);
			
			if( angleX > 35.0f){
				angleX = 35.0f;
			}
					
		} else {
			
			angleX = 0.0f;
		
		}

		correctRotation = new Vector3(angleX, -90.0f, angleZ);
		
		idealEuler.x = correctRotation.x;
		idealEuler.z = correctRotation.z;
		idealEuler.y = correctRotation.y;

		Quaternion targetRotation = Quaternion.Euler(idealEuler);  
		// Eases toward the target by deltaTime × 3 each frame, which is about 5% per frame at 60
		// fps, so tilts settle smoothly instead of snapping.
		this.gameObject.transform.rotation = Quaternion.Lerp(this.gameObject.transform.rotation, targetRotation, Time.deltaTime * 3.0f);

	}
	
}
