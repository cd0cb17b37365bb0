/*
 * Acts as a hazard and a checkpoint listener. When a collider whose parent is tagged "Player"
 * enters its trigger, it raises ResetToResetTime and then a Display for `channel` on "Logic". Its
 * handler, fed from the base subscription and from "TutorialEvent", stores the player's position
 * on StoreResetTime. On reset it puts the player back at that exact position with MaxUnboostedHP
 * life.
 */
using UnityEngine;

public class TutorialBiteyHandler : LogicListener
{

    /// <summary>
    /// Each instance keeps its own checkpoint, filled only by the handler below.
    /// </summary>
    Vector3 savedPos;

    DefaultLamper lamp;
    LamperLifeHandler lifeHandler;
    public string channel;

    public static bool BoostModeStaticBool = true;
    float resetTime;
    Animator animator;

    public DefaultLamper Lamp
    {
        get
        {
            if (lamp == null)
            {
                // Found by tag here rather than through Baselamper.Instance; the result is cached
                // after the first lookup.
                lamp = GameObject.FindGameObjectWithTag("Player").GetComponent<DefaultLamper>();
            }
            return lamp;
        }
    }

    public LamperLifeHandler LifeHandler
    {
        get
        {
            if (lifeHandler == null)
            {
                lifeHandler = Lamp.GetComponent<LamperLifeHandler>();
            }
            return lifeHandler;
        }
    }




    // Use this for initialization
    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        // A collider with no parent transform makes this line throw NullReferenceException.
        if (other.transform.parent.tag == "Player")
        {
            Debug.LogWarning("Reset notification");
            NotificationEvent ne = new NotificationEvent("ResetToResetTime");
            // Reset is raised before Display, so listeners receive them in that order.
            AsyncRaiseLogicEvent(ne, "Logic");
            ne = new NotificationEvent("Display");
            ne["Channel"] = channel;
            AsyncRaiseLogicEvent(ne, "Logic");
        }
    }

    /// <summary>
    /// Also hears "TutorialEvent", where the tutorial stores its checkpoint.
    /// </summary>
    public override void Initiate()
    {
        base.Initiate();
        CustomEventStream.Instance.Subscribe(LogicEventHandler, "TutorialEvent", true);
    }

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        string type = (string)logicEvent["Type"];
        // StoreResetTime is accepted in both shapes: as a TutorialNotification and as a plain
        // Notification.
        if (type == "TutorialNotification" && (string)logicEvent["TutorialNotification"] == "StoreResetTime")
        {
            savedPos = Lamp.LamperTransform.position;
        }
        if (type == "Notification")
        {
            string notification = (string)logicEvent["Notification"];
            if (notification == "StoreResetTime")
            {
                savedPos = Lamp.LamperTransform.position;
            }

            if (notification == "ResetToResetTime")
            {
                // Restores the full saved position, x and y included.
                Lamp.transform.position = savedPos;
                // lamp is non-null here because the Lamp getter on the left side runs first and
                // assigns it.
                Lamp.lifeHandler.currentLife = lamp.lifeHandler.MaxUnboostedHP;
            }
        }
    }
}
