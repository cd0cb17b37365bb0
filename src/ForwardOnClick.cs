/*
 * Moves a camera object forward along its own facing while the left mouse button is held. This
 * only happens if the press began over this object's collider, as seen through the third camera in
 * Camera.allCameras.
 */
using UnityEngine;

public class ForwardOnClick : MonoBehaviour {
	public GameObject camera;
	public float speed = 1;

	private bool march;
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			CheckRayCast(2);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			march = false;
		}
	}

	void CheckRayCast(int cameraID)
	{
		// cameraID indexes Camera.allCameras, so the 2 passed from Update needs at least three
		// enabled cameras.
		Ray ray = Camera.allCameras[cameraID].ScreenPointToRay(Input.mousePosition);

		RaycastHit[] casts = Physics.RaycastAll(ray);

		foreach(RaycastHit hit in casts)
		{
			if(hit.collider == GetComponent<Collider>())
			{
				march = true;
			}
		}

	}

	void FixedUpdate()
	{
		if(march)
			MoveCameraForward();
	}

	void MoveCameraForward()
	{
		// This runs from FixedUpdate, so speed is in units per physics step, not per second.
		camera.transform.position += camera.transform.forward * speed;

	}
}
