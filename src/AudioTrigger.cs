/*
 * Plays Sound through the required AudioSource whenever a collider whose root has a Baselamper
 * enters the trigger.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class AudioTrigger : MonoBehaviour 
{

	public bool sound3D;
	public AudioClip Sound;

	void OnTriggerEnter(Collider other)
	{
		if (other.transform.root.GetComponent<Baselamper>() && Sound != null)
		{
			GetComponent<AudioSource>().PlayOneShot(Sound);
		}
	}

}
