/*
 * Handles the web obstacle. If the player hits it in boost mode, the web shrinks, the player's
 * BoostSystem and LamperLifeHandler are disabled and the boost reminder is hidden. Otherwise it
 * raises a reset with Coins set and shows the reminder. Its handler, fed from the base
 * subscription and from "TutorialEvent", stores the checkpoint. On reset it puts the player at the
 * saved z with HealthOnRevive life, clears all coins and, if asked, spawns a fresh coin group.
 */
using UnityEngine;

public class TutorialWebHandler : LogicListener
{
    Vector3 savedPos;

    DefaultLamper lamp;
    LamperLifeHandler lifeHandler;
    BoostSystem boost;
    public GameObject spawner;

    public static bool BoostModeStaticBool = true;
    float resetTime;
    Animator animator;

    public DefaultLamper Lamp
    {
        get
        {
            if (lamp == null)
            {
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

    public BoostSystem Boost
    {
        get
        {
            if (boost == null)
            {
                boost = Lamp.GetComponent<BoostSystem>();
            }
            return boost;
        }
    }

    void Update()
    {

    }

    void Start() { animator = GetComponent<Animator>(); }

    /// <summary>
    /// Removes the whole web GameObject, not just this component.
    /// </summary>
    public void DoneShrinking() { Destroy(gameObject); }

    public void Shrink() { animator.SetTrigger("shrink"); }

    void OnTriggerEnter(Collider other)
    {
        // A collider with no parent transform makes this line throw NullReferenceException.
        if (other.transform.parent.tag == "Player")
        {
            if (Boost.IsBoostMode())
            {
                Shrink();
                // Both components stay disabled; nothing in this class turns them back on.
                Boost.enabled = false;
                LifeHandler.enabled = false;
                NotificationEvent ne = new NotificationEvent("Hide");
                ne["Channel"] = "tutorial_11_boostReminder";
                AsyncRaiseLogicEvent(ne, "Logic");
            }
            else
            {
                NotificationEvent ne = new NotificationEvent("ResetToResetTime");
                // Stored as a bool, which the reset branch below reads back with a bool cast.
                ne["Coins"] = true; 
                AsyncRaiseLogicEvent(ne, "Logic");
                ne = new NotificationEvent("Display");
                ne["Channel"] = "tutorial_11_boostReminder";
                AsyncRaiseLogicEvent(ne, "Logic");
            }
        }
    }

    void SpawnCoins()
    {
        // Places the spawner 11 units past the checkpoint on the track axis; for example,
        // savedPos.z 30 gives z 41.
        Instantiate(spawner, new Vector3(0, 0, savedPos.z + 11), Quaternion.identity);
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
                Lamp.transform.position = new Vector3(0, 0, savedPos.z);
                // lamp is set here because the Lamp getter on the left side runs first.
                Lamp.lifeHandler.currentLife = lamp.lifeHandler.HealthOnRevive;
                // Destroy old coins
                GameObject[] coins =  GameObject.FindGameObjectsWithTag("Coin");
                // Runs on every reset, even without the Coins flag; new coins appear only when
                // Coins is true and spawner is assigned.
                for (int i = 0; i < coins.Length; i++) {
                    Destroy(coins[i]);
                }

                if (logicEvent.ContainsKey("Coins") && (bool)logicEvent["Coins"] == true && spawner != null)
                {
                    SpawnCoins();
                }
            }
        }
    }
}
