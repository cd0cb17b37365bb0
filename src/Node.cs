/*
 * Holds an ID and a world position together with the camera used to project it. ScreenNodePos
 * recomputes the screen point through WorldToScreenPoint on every read.
 */
using UnityEngine;

public class Node
{
	public Camera cam;
	public string ID;
	private Vector3 nodePos;

	public Node (Camera cam, Vector3 v3, string id)
	{
		this.cam = cam;
		ID = id;
		nodePos = v3;
	}

	public Vector3 NodePos 
	{ 
		get 
		{
			return this.nodePos;
		}
	}

	public Vector3 ScreenNodePos
	{ 
		get 
		{
			return this.cam.WorldToScreenPoint(NodePos);
		}
	}

}
