/*
 * Projects the Link transform's position through a camera found by tag: CameraLeft when
 * EmittionEnabled is true, CameraRight otherwise. That camera is cached after the first lookup.
 * ScreenPoint adds OffSet to the screen position, while ViewportPoint does not.
 */
using UnityEngine;

public class SpaceLink : LogicListener
{
	private Camera currentCamera;
	
	public Vector3 OffSet;
	public Transform Link;

	public override void LogicEventHandler (CustomEvent logicEvent)
	{
	}
		
	private Camera CurrentCamera
	{ 
		get 
		{
			if (currentCamera == null)
			{
				currentCamera = (EmittionEnabled ? GameObject.FindGameObjectWithTag ("CameraLeft") : GameObject.FindGameObjectWithTag ("CameraRight")).GetComponent<Camera> ();
			}
			
			return currentCamera;
		} 
	}
		
	private Vector3 ScreenPoint 
	{ 
		get 
		{
			return CurrentCamera.WorldToScreenPoint (Link.position) + OffSet;
		} 
	}

	private Vector3 ViewportPoint 
	{ 
		get 
		{
			return CurrentCamera.WorldToViewportPoint (Link.position);
		} 
	}
}
