/*
 * Drags this object in its local X/Y plane by the mouse movement while the left button is held,
 * and logs whenever it is beyond MaxRadiusLock from the parent origin.
 */
using UnityEngine;

public class GearTouchControl : MonoBehaviour 
{
	Transform cached;
	public float MaxRadiusLock = 1f;


	float DeltaX, DeltaY;
	bool Touching;
	float sqMagLock;


	// Use this for initialization
	void Start () 
	{
		cached = transform;
		// Squared once so each frame can compare against sqrMagnitude without a square root; a
		// radius of 2 gives 4.
		sqMagLock =MaxRadiusLock*MaxRadiusLock;
	}
	
	// Update is called once per frame
	void Update () {
		bool down = Input.GetMouseButtonDown(0);
		bool up = Input.GetMouseButtonUp(0);

		// Touching turns on at a press and turns off at release; a press and release in the same
		// frame leaves it false.
		Touching = ( Touching || down )&& (!up);

		if(Touching)
		{
			DeltaX = Input.GetAxis("Mouse X");
			DeltaY = Input.GetAxis("Mouse Y");
			cached.localPosition+=new Vector3(DeltaX, DeltaY, 0);

			if(cached.localPosition.sqrMagnitude > sqMagLock)
			{
				Debug.Log("Broke out");
			}
		}
	}
}
