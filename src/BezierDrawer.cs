/*
 * Draws a BezierCurve in the editor scene view in the object's local space: about 100 cyan
 * segments sampled at steps of 0.01 along the curve, then the white polygon through its control
 * points.
 */
using UnityEngine;

public class BezierDrawer : MonoBehaviour {

    public BezierCurve curve;

    void OnDrawGizmos()
    {
        // An empty point array draws nothing, since evaluating the curve with it would throw.
        if(curve.points.Length > 0 )
        {
            float t = 0;
            Vector3 old = transform.TransformPoint(curve.GetPointAt(0));
            while (t < 1.0f)
            {
                t += .01f;
                Vector3 current = transform.TransformPoint(curve.GetPointAt(t));
                Gizmos.color = Color.cyan;
                Gizmos.DrawLine(old, current);
                old = current;
            }

            if(curve.points.Length > 0)
            {
                old = transform.TransformPoint(curve.points[0]);
                for (int i = 1; i < curve.points.Length; i++)
                {
                    Vector3 current = transform.TransformPoint(curve.points[i]);
                    Gizmos.color = Color.white;
                    Gizmos.DrawLine(old, current);
                    old = current;
                }
            }
        }
    }

}
