/*
 * Sets the Attack trigger on the Animator found above this object whenever a collider whose root
 * carries a Baselamper enters this trigger.
 */
using UnityEngine;
public class RandomJumpTrigger : MonoBehaviour
{
    public AudioClip BiteSound;

    Animator animator;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.GetComponent<Baselamper>() != null)
        {
            animator.SetTrigger("Attack");
        }
    }

    // Use this for initialization
    void Start()
    {
        animator = GetComponentInParent<Animator>();
    }
}
