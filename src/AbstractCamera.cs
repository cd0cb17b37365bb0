/*
 * Base for cameras that follow a target object: assigning Target stores it, then passes it to the
 * subclass's OnTargetChange.
 */
using UnityEngine;

public abstract class AbstractCamera : MonoBehaviour
{
	public GameObject OculusTarget;
	public float WallAvoidanceDistance = 1f;
	public float followDistance = 2;
	public float HeightOffset = 0.5f;
	
	private GameObject target;
	public GameObject Target
	{
		get
		{
			return target;
		}
		set
		{
			target = value;
			OnTargetChange(target);
		}
	}

	protected abstract void OnTargetChange(GameObject target);
}
