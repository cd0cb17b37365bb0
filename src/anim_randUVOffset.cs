/*
 * Shifts the named texture property by a random offset on both axes, so copies start at different
 * points.
 */
using UnityEngine;

public class anim_randUVOffset : MonoBehaviour {
	public string _OffsetTex = "_MainTex";

	void Start () {
		Vector2 offset = new Vector2(Random.Range(0f,1f),Random.Range(0f,1f));
		gameObject.GetComponent<Renderer>().material.SetTextureOffset(_OffsetTex, offset);
	}
}
