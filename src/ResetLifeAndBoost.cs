/*
 * Sets the player's life to resetHealth, stops boosting and zeroes manual boost coins when a
 * TutorialNotification "ResetLifeAndBoost" arrives on "TutorialEvent". Player references come
 * lazily from Baselamper.Instance and are cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Norlanor.Framework;

public class ResetLifeAndBoost : Base {
    public float resetHealth;

    LamperLifeHandler handler;
    BoostSystem boost;
    DefaultLamper lamper;
    public LamperLifeHandler Handler
    {
        get
        {
            if (handler == null)
            {
                handler = Lamper.lifeHandler;
            }
            return handler;
        }
    }

    DefaultLamper Lamper
    {
        get
        {
            if (lamper == null)
            {
                // The cast throws InvalidCastException if the current instance is not a
                // DefaultLamper.
                lamper = (DefaultLamper)Baselamper.Instance;
            }
            return lamper;
        }
    }

    protected override void OnStart()
    {
        // boost is resolved once here, not lazily. The handler relies on OnStart having run before
        // the reset notification arrives.
        boost = Lamper.GetComponent<BoostSystem>();
    }

    protected override void OnAwake()
    {
    }

    protected override IEnumerable<Channel> Channels
    {
        get
        {
            return new Channel[] {
                new Channel("TutorialEvent", this.LogicEventHandler),
            };
        }
    }

    void LogicEventHandler(CustomEvent logicEvent)
    {
        // Each key is checked before it is cast, so events without Type or TutorialNotification
        // are ignored.
        if (logicEvent.ContainsKey("Type"))
        {
            string type = (string)logicEvent["Type"];
            if (type == "TutorialNotification")
            {
                if (logicEvent.ContainsKey("TutorialNotification"))
                {
                    if ((string)logicEvent["TutorialNotification"] == "ResetLifeAndBoost")
                    {
                        Handler.currentLife = resetHealth;
                        boost.StopBoosting();
                        // ManualBoost is looked up on every reset rather than cached.
                        Lamper.GetComponent<ManualBoost>().SetBoostCoins(0);
                    }
                }
            }
        }
    }
}
