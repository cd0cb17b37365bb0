/*
 * Spawns count copies of objectPrefab along the BezierDrawer's curve, parents them to this object,
 * and previews the same points as gizmos. Points use the parameters 0, 1/count, 2/count and so on.
 * With count 4 they are 0, 0.25, 0.5 and 0.75, so parameter 1 gets no object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CurveSpawner : MonoBehaviour {

	public int count;
	public GameObject objectPrefab;
    private BezierCurve Curve;
	// Use this for initialization
	void Start () {
		Curve = GetComponent<BezierDrawer> ().curve;
		StartCoroutine (Fill ());
	}

	IEnumerator Fill() {
		float delta = 1f/count;
		for (int i = 0; i < count; i++) {
			GameObject spawned = Instantiate (objectPrefab, transform.TransformPoint (Curve.GetPointAt (delta * i)), Quaternion.identity);
			spawned.transform.parent = transform;
			// Waiting one fixed step between spawns spreads the instantiation over several physics
			// frames.
			yield return new WaitForFixedUpdate ();
		}
	}

	void OnDrawGizmos() {
        // Reads the curve again because gizmos are drawn in the editor, where Start has not run.
        Curve = GetComponent<BezierDrawer>().curve;
        float delta = 1f / count;
        for (int i = 0; i < count; i++) {
            Gizmos.color = new Color(0, 1, 1, 0.2f);
            Gizmos.DrawSphere(transform.TransformPoint(Curve.GetPointAt(delta * i)), 0.5f);
        }
    }
}
