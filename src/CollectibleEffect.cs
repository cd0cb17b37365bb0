using UnityEngine;

public class CollectibleEffect : MonoBehaviour {
	ParticleSystem ps;
	// Use this for initialization
	void Start () {
		ps= this.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Removes the whole object once the particle system has no live particles left, so
		// one-shot effects clean themselves up.
		if(!ps.IsAlive()){
			Destroy(gameObject);
		}
	}
}
