/*
 * Vector helpers for placing UI in front of a camera and for zeroing chosen axes.
 */
using UnityEngine;
using DL;

public static class UIHelper
{
	public static Vector3 GetZConstantDesiredPosition(Vector3 targetWorldPosition, Camera CurrentCamera, float distance = .62f)
	{
		var cameraPosition = CurrentCamera.transform.position;
		var towardsTarget = (targetWorldPosition - cameraPosition).normalized;
		// Keeps the point at a fixed distance along the ray to the target: a camera at the origin,
		// a target at (0,0,10) and the default 0.62 give (0,0,0.62).
		var finalPosition = cameraPosition + towardsTarget * distance; //magic number here
		return finalPosition;
	}

	public static Vector3 ZeroZAxis(Vector3 vec3){
		ResetAxis(ref vec3,false,false,true);
		return vec3;
	}

	public static void ResetAxis(ref Vector3 axis, bool x, bool y, bool z){
		var addVector = Vector3.zero;
		if(x){
			addVector+=new Vector3(axis.x,0,0);
		}
		if(y){
			addVector+=new Vector3(0,axis.y,0);
		}
		if(z){
			addVector+=new Vector3(0,0,axis.z);
		}
		axis = axis-addVector;
	}
}
