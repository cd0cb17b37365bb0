/*
 * Each frame places this object at the point UIHelper.GetZConstantDesiredPosition computes for the
 * fixed world position, the camera and 0.62.
 */
using UnityEngine;

public class LockUIToWorldPosition : MonoBehaviour {

    public Vector3 worldPosition;
    public Camera cam;
    private Transform trans;

	void Start () {
        trans = transform;
	}

    void Update() {
        trans.position = UIHelper.GetZConstantDesiredPosition(worldPosition, cam, 0.62f);
    }
}
