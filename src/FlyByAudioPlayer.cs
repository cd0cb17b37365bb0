using UnityEngine;

public class FlyByAudioPlayer : MonoBehaviour {

	void OnCollisionEnter(Collision other)
	{
		Obstacle fbah = other.gameObject.GetComponent<Obstacle>();

		if(fbah!=null)
		{
			// The true flag is passed through to PlaySound unchanged.
			fbah.PlaySound("FlyBy",true);
		}
	}
}
