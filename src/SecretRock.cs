/*
 * Toggles the global DebugMode flag and flips the blue channel of this object's material when a
 * "Target" notification names this object and no other object is targeted within the next three
 * seconds. LogicEventHandler starts the TimeOut coroutine and clears cancel. Any later target
 * notification for another object sets cancel, which TimeOut checks after its wait.
 */
using UnityEngine;
using System.Collections;

public class SecretRock : LogicListener
{
    public static bool DebugMode = false;
    private bool cancel = false;

    private IEnumerator TimeOut()
    {
        yield return new WaitForSeconds(3f);
        if (!cancel)
        {
            // Red and green are kept; only blue is replaced by 255 minus its current value.
            GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, 255 - GetComponent<Renderer>().material.color.b);
            DebugMode = !DebugMode;
        }
    }

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        if (logicEvent.ContainsKey("Type"))
        {
            string Type = (string)logicEvent["Type"];
            switch (Type)
            {
                case "Notification":
                    string Notification = (string)logicEvent["Notification"];
                    switch (Notification)
                    {
                        case "Target":
                            GameObject target = (GameObject)logicEvent["Target"];
                            if (target == gameObject)
                            {
                                StartCoroutine(TimeOut());
                                // The coroutine runs only up to its three-second wait before this
                                // line, so TimeOut still sees the cleared flag when it resumes.
                                cancel = false;
                            }
                            else
                            {
                                cancel = true;
                            }
                            break;
                    }
                    break;
            }
        }
    }
}
