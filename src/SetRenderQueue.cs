/*
 * Sets this renderer's material render queue to the configured value once, on Awake.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {

	public int renderQueue;
	
	void Awake ()
    {
        GetComponent<Renderer>().material.renderQueue = renderQueue;
	}
	
	void Update () 
	{
	}
}
