/*
 * Holds particle timing and count values set in the inspector; Start and OnEnable do nothing.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour {

	public float startDelay;
	public float duration;
	public int numParticles;

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable () {
	
	}
}
