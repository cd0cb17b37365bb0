/*
 * Destroys its own game object when DoneShrinking is called.
 */
using UnityEngine;

public class ShrinkAnimationTriggerReceiver : MonoBehaviour
{
    public void DoneShrinking()
    {
        Destroy(gameObject);
    }
}
