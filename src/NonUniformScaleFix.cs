using UnityEngine;

public static class NonUniformScaleFix {

    /// <summary>
    /// This function fixes the scale issue using the RecalculateBounds function, read up further:
    /// http://docs.unity3d.com/ScriptReference/Mesh.RecalculateBounds.html
    /// It also then optimises the mesh using the function: Mesh.Optimize
    /// http://docs.unity3d.com/ScriptReference/Mesh.Optimize.html
    /// </summary>
    /// <param name="gobjs">A list of the gameobjects which need scaling to be fixed</param>
    /// <param name="fixRenderMesh">True to fix the mesh renderer</param>
    /// <param name="fixPhysicsMesh">True to fix the mesh collider</param>
    public static void FixScale(GameObject[] gobjs, bool fixRenderMesh, bool fixPhysicsMesh) {
        for (int i = 0; i < gobjs.Length; i++) {
            FixScale(gobjs[i], fixRenderMesh, fixPhysicsMesh);
        }
    }

    /// <summary>
    /// This function fixes the scale issue using the RecalculateBounds function, read up further:
    /// http://docs.unity3d.com/ScriptReference/Mesh.RecalculateBounds.html
    /// It also then optimises the mesh using the function: Mesh.Optimize
    /// http://docs.unity3d.com/ScriptReference/Mesh.Optimize.html
    /// </summary>
    /// <param name="gobj">The gameobject which need its scaling to be fixed</param>
    /// <param name="fixRenderMesh">True to fix the mesh renderer</param>
    /// <param name="fixPhysicsMesh">True to fix the mesh collider</param>
    public static void FixScale(GameObject gobj, bool fixRenderMesh, bool fixPhysicsMesh) {
        // Bakes the current scale into the mesh vertices, then resets scale to one. mf.mesh makes
        // a per-object copy of the render mesh, so the shared asset is left alone.
        Transform trans = gobj.transform;
        MeshFilter mf = gobj.GetComponent<MeshFilter>();
        MeshCollider mc = gobj.GetComponent<MeshCollider>();
        // This next part is to get around http://answers.unity3d.com/questions/397924/how-to-duplicate-a-mesh-in-runtime.html saying how to copy a mesh.
        Mesh meshToBeFixedRender = null;
        Mesh meshToBeFixedPhysics = null;
        Mesh sharedMesh = null;
        if (mf != null) {
            meshToBeFixedRender = mf.mesh;
        }
        if (mc != null) {
            sharedMesh = mc.sharedMesh;
            if (sharedMesh != null) {
                // The collider mesh is copied by hand as vertices, triangles and uv, so the shared
                // collider asset is not changed; normals are recalculated later.
                meshToBeFixedPhysics = new Mesh();
                meshToBeFixedPhysics.vertices = sharedMesh.vertices;
                meshToBeFixedPhysics.triangles = sharedMesh.triangles;
                meshToBeFixedPhysics.uv = sharedMesh.uv;
            }
        }

        //This is meant to initialise the varaibles so they don't have to be created eery time, may have zero effect.
        Vector3[] verticesRenderOriginal = null;
        Vector3[] verticesRenderNew = null;
        Vector3[] verticesPhysicsOriginal = null;
        Vector3[] verticesPhysicsNew = null;

        // Each mesh is handled only if it exists and its flag is set.
        bool rendMeshNotNull = meshToBeFixedRender != null && fixRenderMesh;
        bool physMeshNotNull = meshToBeFixedPhysics != null && fixPhysicsMesh;
        if (rendMeshNotNull) {
            verticesRenderOriginal = meshToBeFixedRender.vertices;
            verticesRenderNew = new Vector3[meshToBeFixedRender.vertices.Length];
            int totalVertsRend = verticesRenderOriginal.Length;
            for (int i = 0; i < totalVertsRend; i++) {
                // World positions are taken while the old scale still applies.
                verticesRenderNew[i] = trans.TransformPoint(verticesRenderOriginal[i]);
            }
        }
        if (physMeshNotNull) {
            verticesPhysicsOriginal = meshToBeFixedPhysics.vertices;
            verticesPhysicsNew = new Vector3[meshToBeFixedPhysics.vertices.Length];
            int totalVertsPhys = verticesPhysicsOriginal.Length;
            for (int i = 0; i < totalVertsPhys; i++) {
                verticesPhysicsNew[i] = trans.TransformPoint(verticesPhysicsOriginal[i]);
            }
        }

        // Must happen between the two passes: TransformPoint used the old scale, and
        // InverseTransformPoint now uses scale one, so the scale ends up in the vertices. With
        // scale 2, local (1,0,0) becomes (2,0,0).
        trans.localScale = Vector3.one;

        if (rendMeshNotNull) {
            int totalVertsRend = verticesRenderNew.Length;
            for (int i = 0; i < totalVertsRend; i++) {
                verticesRenderNew[i] = trans.InverseTransformPoint(verticesRenderNew[i]);
            }
        }
        if (physMeshNotNull) {
            int totalVertsPhys = verticesPhysicsNew.Length;
            for (int i = 0; i < totalVertsPhys; i++) {
                verticesPhysicsNew[i] = trans.InverseTransformPoint(verticesPhysicsNew[i]);
            }
        }

        if (rendMeshNotNull) {
            meshToBeFixedRender.vertices = verticesRenderNew;
            RecalculateAndOptimize(meshToBeFixedRender);
        }
        if (physMeshNotNull) {
            meshToBeFixedPhysics.vertices = verticesPhysicsNew;
            RecalculateAndOptimize(meshToBeFixedPhysics);

            // Clearing and reassigning makes the collider pick up the new mesh.
            mc.sharedMesh = null;
            mc.sharedMesh = meshToBeFixedPhysics;
        }

    }

    /// <summary>
    /// This function recalculates the normals
    /// Then recalculates the bounds
    /// Then optimises the mesh
    /// </summary>
    /// <param name="meshGiven">The mesh given you wish to recalculate normals, bounds and be optimised</param>
    public static void RecalculateAndOptimize(Mesh meshGiven) {
        // Normals come first, because the new vertices invalidate the old ones and the copied
        // physics mesh has none.
        meshGiven.RecalculateNormals();
        meshGiven.RecalculateBounds();
        meshGiven.Optimize();
    }
}
