/*
 * Simulates head movement from the mouse each frame and stores it as the HeadView matrix. Holding
 * Alt turns yaw and pitch, and holding Control rolls. Otherwise, when autoUntiltHead is set, roll
 * eases back toward zero. The matrix translation is a neck offset scaled by NeckModelScale.
 */
using UnityEngine;

public class EditorController : MonoBehaviour {
	
	
	private float mouseX;
	private float mouseY;
	private float mouseZ;
	
	private Matrix4x4 headView;
	public Matrix4x4 HeadView {
		get {
			return headView;
		}
	}
	public Quaternion HeadRotation { get; private set; }
	
	[HideInInspector]
	private float neckModelScale;  // Between 0.0f and 1.0f
	public float NeckModelScale {
		get {
			return neckModelScale;
		}
		set {
			neckModelScale = Mathf.Clamp01 (value);
		}
	}
	
	[HideInInspector]
	public bool autoUntiltHead = true;
	
	private static readonly Vector3 neckOffset = new Vector3 (0, 0.075f, -0.08f);
	
	void Start () {
	}
	
	void Update () {
		UpdateSimulatedFrameParams ();
	}
	
	//Configuration
	private void UpdateSimulatedFrameParams () {
		bool untilting = false;
		
		// Head movement
		if (Input.GetKey (KeyCode.LeftAlt) || Input.GetKey (KeyCode.RightAlt)) {
			mouseX += Input.GetAxis ("Mouse X") * 5;
			// Yaw wraps to stay within (-180, 180], while pitch and roll are clamped to ±80
			// degrees.
			if (mouseX <= -180)
				mouseX += 360;
			else if (mouseX > 180)
				mouseX -= 360;
			
			mouseY -= Input.GetAxis ("Mouse Y") * 2.4f;
			mouseY = Mathf.Clamp (mouseY, -80, 80);
		} else if (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)) {
			untilting = true;
			mouseZ += Input.GetAxis ("Mouse X") * 5;
			mouseZ = Mathf.Clamp (mouseZ, -80, 80);
		}
		
		if (!untilting  &&  autoUntiltHead)
			mouseZ = Mathf.Lerp (mouseZ, 0, Time.deltaTime / (Time.deltaTime+0.1f));
		
		Quaternion headRotation = Quaternion.Euler (mouseY, mouseX, mouseZ);
		
		// Subtracting the offset's height means an unrotated head yields (0, 0, -0.08) times
		// NeckModelScale.
		Vector3 simulatedNeckPosition = (headRotation * neckOffset  - neckOffset.y*Vector3.up) * NeckModelScale;
		
		headView = Matrix4x4.TRS (simulatedNeckPosition, headRotation, Vector3.one);
	}
	
};
