/*
 * On Awake, applies the frame-rate target and prewarms all shaders.
 */
using UnityEngine;

public class SetTargetFPS : MonoBehaviour
{
	public int target = 60;

	void Awake()
	{
		Application.targetFrameRate = target;
		Shader.WarmupAllShaders ();

	}
}
