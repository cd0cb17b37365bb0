using UnityEngine;

/// <summary>
/// This script is used to be attached to a gameobject and it transforms it to the position of a head transform when it becomes active.
/// </summary>
public class BeAtTransformOnEnable : MonoBehaviour {

    public Transform head;

    public bool Backwards;
    /// <summary>
    /// Backwards sets the rotation to identity rather than copying the head's rotation.
    /// </summary>
    Quaternion backwardsRotation = Quaternion.identity;

    void OnEnable()
    {
        transform.position = head.position;

        if(Backwards)
        {
            transform.rotation = backwardsRotation;
        }
    }
}
