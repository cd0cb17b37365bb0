/*
 * Draws a laser beam with a two-point LineRenderer from this object along its forward axis. The
 * beam ends at the first raycast hit, or 100 units ahead when nothing is hit. Positions are given
 * in this object's local coordinates.
 */
using UnityEngine;

[RequireComponent(typeof (LineRenderer))]
public class Laser : Obstacle
{
    private Vector3 Direction;
    private LineRenderer line;
    void Start()
    {
        line = GetComponent<LineRenderer>();
        line.SetVertexCount(2);
    }

	// Update is called once per frame
	void Update ()
	{
        line.SetPosition(0, Vector3.zero);
        // Recomputed every frame so the beam follows moving geometry.
        Ray ray = new Ray(transform.position, transform.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            // The world-space hit point is converted to local space to match the start point at
            // the local origin.
            line.SetPosition(1, transform.InverseTransformPoint(hit.point));
        }
        else
        {
            line.SetPosition(1, (Vector3.forward * 100));
        }
    }

    void OnDrawGizmos()
    {
        // Repeats the Update logic in the gizmo pass so the beam shows in the editor without
        // entering play mode.
        line = GetComponent<LineRenderer>();
        line.SetVertexCount(2);
        line.SetPosition(0, Vector3.zero);
        Ray ray = new Ray(transform.position, transform.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            line.SetPosition(1, transform.InverseTransformPoint(hit.point));
        }
        else
        {
            line.SetPosition(1, (Vector3.forward * 100));
        }
    }
}
