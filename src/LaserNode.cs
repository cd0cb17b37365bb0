/*
 * Runs in edit mode. When doit is set, each Update turns the node to face from its parent toward
 * ConnectedTo, with Normal as the up hint.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LaserNode:MonoBehaviour {
    public LaserNode ConnectedTo;
    public Vector3 Normal;

    private float distance;

	public bool doit = false;
    // Update is called once per frame
    void Update()
    {
		if (doit == true) {
			// Measured before rotating so the node stays at the same distance from its parent.
			distance = Vector3.Distance(transform.position, transform.parent.transform.position);
			transform.rotation = Quaternion.LookRotation(ConnectedTo.transform.position - transform.parent.position, Normal);
			transform.position = transform.parent.position + (transform.forward * distance);
		}
	}
}
