/*
 * Keeps the DefaultLamper on the same object invincible: it applies invincibility at start and
 * applies it again in any frame where OnFire is false.
 */
using UnityEngine;

public class PowerLevelOver9000 : MonoBehaviour {
    private DefaultLamper lamper;

    void Start () {
        lamper = GetComponent<DefaultLamper>();
        lamper.ApplyInvincibility(5000, delegate()
        {
            NotificationEvent e = new NotificationEvent("Hide");
            e["Channel"] = "Invincibility";
            CustomEventStream.Instance.Broadcast(e, "Logic");
        }, true);
    }
	
	void Update () {
	    if(!lamper.OnFire)
        {
            lamper.ApplyInvincibility(5000, delegate()
            {
                NotificationEvent e = new NotificationEvent("Hide");
                e["Channel"] = "Invincibility";
                CustomEventStream.Instance.Broadcast(e, "Logic");
            }, true);
        }
	}
}
