/*
 * At Start, broadcasts a TutorialNotification for `first` on "TutorialEvent", which starts the
 * chain of tutorial steps.
 */
using UnityEngine;

public class TutorialInitialization : MonoBehaviour
{
    public string first;
    // Use this for initialization
    void Start()
    {
        CustomEvent ce = new CustomEvent();
        ce["Type"] = "TutorialNotification";
        ce["ID"] = first;
        CustomEventStream.Instance.Broadcast(ce, "TutorialEvent");
    }
}
