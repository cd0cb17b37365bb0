using UnityEngine;
using U = UnityEngine; 
using AM;

/// <summary>
/// The default lamper class.
/// </summary>
public class DefaultLamper : Baselamper {

    /// <summary>
    /// Determines whether this instance should clear Player prefs on start
    /// </summary>
	public bool doClearPlayerPrefsOnStart = false;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Calls a base Awake that must be reachable from this class.
		base.Awake ();
		if( doClearPlayerPrefsOnStart )
		{
			// When enabled, every PlayerPrefs value is wiped on each Awake, which resets saved
			// progress.
			PlayerPrefs.DeleteAll();
		}
	}

    /// <summary>
    /// Collideds the with unlock.
    /// </summary>
    /// <param name="name">Name.</param>
    private void CollidedWithUnlock(string name) {
         NotificationEvent ne = new NotificationEvent("RevealLamper");
        ne["RevealLamper"] = name;
        CustomEventStream.Instance.Broadcast(ne, "RevealLamper");
    }

	/// <summary>
	/// Interpolateds the normal.
	/// From http://answers.unity3d.com/questions/209678/finding-normal-of-meshcollider-when-the-descendant.html
	/// </summary>
	/// <returns>The normal.</returns>
	/// <param name="hit">Hit.</param>
	Vector3 InterpolatedNormal(RaycastHit hit)
	{
		MeshCollider meshCollider = hit.collider as MeshCollider;
		Mesh mesh = meshCollider.sharedMesh;
		Vector3[] normals = mesh.normals;
		int[] triangles = mesh.triangles;
		// Each triangle takes three consecutive entries in the triangle array, so triangle t uses
		// indices 3t to 3t+2. Only valid for a MeshCollider hit on a mesh that has normals.
		Vector3 n0 = normals[triangles[hit.triangleIndex * 3 + 0]];
		Vector3 n1 = normals[triangles[hit.triangleIndex * 3 + 1]];
		Vector3 n2 = normals[triangles[hit.triangleIndex * 3 + 2]];
		Vector3 baryCenter = hit.barycentricCoordinate;
		// Barycentric weights add up to 1, so this blends the three vertex normals for the hit
		// point, then moves the result from mesh space to world space.
		Vector3 interpolatedNormal = n0 * baryCenter.x + n1 * baryCenter.y + n2 * baryCenter.z;
		interpolatedNormal = interpolatedNormal.normalized;
		Transform hitTransform = hit.collider.transform;
		interpolatedNormal = hitTransform.TransformDirection(interpolatedNormal);
		return interpolatedNormal;
	}

    void OnTriggerStay(Collider other) {

    }

}
