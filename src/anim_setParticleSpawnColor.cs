/*
 * Sets the start color of the first ParticleSystem on this object or its children to
 * particleColor.
 */
using UnityEngine;

public class anim_setParticleSpawnColor : MonoBehaviour {
	public Color particleColor = Color.red;

	private void setParticleColor(){
		var comp = gameObject.transform.GetComponentInChildren<ParticleSystem>();
		comp.startColor = particleColor;
	}
}
