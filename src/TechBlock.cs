/*
 * Subscribes to every ColliderScript on its direct children. When any of them reports a collider,
 * it sets every direct-child Wall to ToDestination.
 */
using UnityEngine;
using System.Collections.Generic;
using Norlanor.Framework;

public class TechBlock : MonoBehaviour {
	private List<Wall> walls;
	private List<ColliderScript> colliders;

	// Use this for initialization
	void Start ()
	{ 
		colliders = ChildcareHelper.ReturnComponentsOfFirstLevelChildren<ColliderScript>(this.transform);

		for (int i = 0, l = colliders.Count; i < l; i++)
		{
			colliders[i].Subscribe(TriggerHandler, null);
		}

		walls = ChildcareHelper.ReturnComponentsOfFirstLevelChildren<Wall>(this.transform);
	}

	/// <summary>
	/// The collider argument is unused, so any trigger moves all walls.
	/// </summary>
	public void TriggerHandler(Transform collider)
	{
		for (int i = 0, l = walls.Count; i < l; i++) 
		{
			walls[i].CurrentState = Wall.State.ToDestination;
		}
	}
}
