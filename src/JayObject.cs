using UnityEngine;

/// <summary>
/// A LogicListener that keeps its object's Animator under ObjectAnimator.
/// </summary>
public abstract class JayObject : LogicListener
{
    private Animator objectAnimator;
    protected Animator ObjectAnimator
    {
        get
        {
            if (objectAnimator == null)
            {
                objectAnimator = GetComponent<Animator>();
            }
            return objectAnimator;
        }
    }
}
