using UnityEngine;

// Give a game Object an event that's triggered when an animation hits a certain point
public class AnimationTrigger : MonoBehaviour {

    public void Trigger(string name)
    {
        // Lets an animation event call any method by name on this object; no receiver is not an
        // error.
        SendMessage(name, SendMessageOptions.DontRequireReceiver);
    }
}
