/*
 * Each frame passes this object's local position as the "_HolePosition" vector to the target
 * renderer's material, with w set to zero by the conversion.
 */
using UnityEngine;

public class ShaderController : MonoBehaviour
{
	public Renderer target;

	private Transform objectTransform;
	private Vector4 Position
	{
		get 
		{
			return objectTransform.localPosition;
		}
	}
	
	void Start ()
	{
	    objectTransform = transform;
	}
	
	
	void Update ()
	{
		target.material.SetVector("_HolePosition",Position);
	}
}
