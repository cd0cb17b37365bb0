/*
 * Any collider entering this trigger sets the player's forward speed to zero and broadcasts a
 * tutorial notification whose ID is next.
 */
using UnityEngine;

public class StopLamperBeforeWeb : MonoBehaviour {
    public string next;
    LamperMovement lamper;

    LamperMovement Lamper
    {
        get
        {
            if (lamper == null)
            {
                lamper = Baselamper.Instance.GetComponent<LamperMovement>();
            }
            return lamper;
        }
    }

    /// <summary>
    /// The entering collider is not checked, so any object with a collider fires this.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Lamper.currentSpeed = 0;
        CustomEvent ce = new CustomEvent("TutorialNotification");
        ce["ID"] = next;
        CustomEventStream.Instance.Broadcast(ce, "TutorialEvent");
    }
}
