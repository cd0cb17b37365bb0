using UnityEngine;

/// <summary>
/// Turns the object every frame to face a target, which defaults to the main camera; the camera's
/// transform is cached in a static field that all billboards share after the first Awake.
/// </summary>
public class Billboard : MonoBehaviour
{
    public Transform FaceTarget = null;  // leave it null to face current camera
    private Transform cached;

    private static Transform CamTran;

    void Awake()
    {
        if (CamTran == null)
        {
            Camera main = Camera.main;
            CamTran = main.transform;
        }

        if (FaceTarget == null)
            FaceTarget = CamTran;

        cached = transform;
    }

    void Update()
    {
        Vector3 targetDir = FaceTarget.position - cached.position;

        Vector3 newForward = Vector3.RotateTowards(cached.forward, targetDir, float.MaxValue, 0);

        cached.rotation = Quaternion.LookRotation(newForward);
    }
}
