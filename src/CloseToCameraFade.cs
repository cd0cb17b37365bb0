/*
 * Declares a fade distance, a maximum fade, and cached object, renderer, material and transform
 * fields, but has no methods.
 */
using UnityEngine;

public class CloseToCameraFade : MonoBehaviour {
	public float fadeDistance;
	public float MaxFade;

	private GameObject main;
	private MeshRenderer[] MeshRenderers;
	private Material[] Materials;
	private Transform mainTransform;
	private Transform objectTransform;
}
