/*
 * Plays the FlyBy sound of any Obstacle this object collides with.
 */
using UnityEngine;

public class FlyByAudioPlayer : MonoBehaviour {

	void OnCollisionEnter(Collision other)
	{
		Obstacle obstacle = other.gameObject.GetComponent<Obstacle>();

		if(obstacle!=null)
		{
			obstacle.PlaySound("FlyBy",true);
		}
	}
}
