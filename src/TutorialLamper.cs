/*
 * Sets the "fly" trigger on this object's Animator at Start.
 */
using UnityEngine;

public class TutorialLamper : MonoBehaviour
{
    Animator animator;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetTrigger("fly");
    }
}
