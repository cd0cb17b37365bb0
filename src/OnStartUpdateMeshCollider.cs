/*
 * In Start, gives the MeshCollider an inside-out copy of the object's mesh, with its normals
 * negated and every triangle's winding reversed, while the rendered mesh stays unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnStartUpdateMeshCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		MeshFilter mf = GetComponent<MeshFilter>();
		Mesh m = revertNormal(mf.mesh);
		MeshCollider mc = GetComponent<MeshCollider>();
		mc.sharedMesh = m;
		
	}
	
	private Mesh revertNormal(Mesh mesh) {
		List<Vector3> normals = new List<Vector3>(mesh.normals);
		for (int i = 0; i < normals.Count; i++) {
			normals[i] = -normals[i];
		}
		
		Mesh newMesh = Instantiate(mesh);
		newMesh.normals = normals.ToArray();
		
		for (var j = 0; j < newMesh.subMeshCount; j++) {
			int[] tris = newMesh.GetTriangles(j);
			// Swapping the first two indices of each triangle reverses its winding; for example,
			// (0, 1, 2) becomes (1, 0, 2).
			for (int i = 0; i < tris.Length; i += 3) {
				int temp = tris[i + 0];
				tris[i + 0] = tris[i + 1];
				tris[i + 1] = temp;
			}
			newMesh.SetTriangles(tris, j);
		}
		
		return newMesh;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
