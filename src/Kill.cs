/*
 * An obstacle that passes itself to HandleObstacle on any Baselamper whose own object enters its
 * trigger.
 */
using UnityEngine;

public class Kill : Obstacle {

	public override void Trigger(Transform other){
		
		Baselamper lamper = other.transform.GetComponent<Baselamper> ();
		if (lamper != null) {
			lamper.HandleObstacle (transform);
		}
	}
}
