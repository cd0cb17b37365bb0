/*
 * Plays a random clip from the positive or negative set through the AudioSource fetched in Awake.
 */
using UnityEngine;

public class LamperSounds : MonoBehaviour {

	public AudioClip[] PositiveSounds;
	public AudioClip[] NegativeSounds;
	
	private 	AudioSource 	audsorc;

	public	void	Awake()
	{
		audsorc = GetComponent<AudioSource>();
	}

	public	void	PlayPositiveSound()
	{
		// Nothing plays if the source is disabled or the set is empty. Random.Range with ints
		// excludes the upper bound, so the index always stays within the array.
		if ((audsorc.enabled) && (PositiveSounds.Length > 0))
			audsorc.PlayOneShot(PositiveSounds[Random.Range(0,PositiveSounds.Length)], 1.0f);
	}

	public	void	PlayNegativeSound()
	{
		if ((audsorc.enabled) && (NegativeSounds.Length > 0))
			audsorc.PlayOneShot(NegativeSounds[Random.Range(0,NegativeSounds.Length)], 1.0f);
	}
}
