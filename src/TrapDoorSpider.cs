/*
 * When a collider whose root has a Baselamper enters, fires the Attack trigger and plays
 * BiteSound, using the Animator and AudioSource that Start finds on this object or its parents.
 */
using UnityEngine;

public class TrapDoorSpider : MonoBehaviour {

    Animator animator;
    public AudioClip BiteSound;
    AudioSource audioSource;

    void OnTriggerEnter(Collider other)
    {

        if (other.transform.root.GetComponent<Baselamper>() != null)
        {
            animator.SetTrigger("Attack");
            audioSource.PlayOneShot(BiteSound);
        }
    }

	// Use this for initialization
	void Start () 
    {
        animator = GetComponentInParent<Animator>();
        audioSource = GetComponentInParent<AudioSource>();
	}

}
