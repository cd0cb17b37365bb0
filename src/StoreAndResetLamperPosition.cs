/*
 * Keeps the tutorial checkpoint. On a "StoreResetTime" TutorialNotification it records the
 * player's position and which extras to restore: rainbow mode, coins and a fireball, with their
 * distances. On "ResetToResetTime" it returns the player to the stored z, sets life to
 * respawnLife, replaces all coins, spawns a fireball pickup and may restart rainbows. A reset
 * before any store uses the zero position with every extra off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Norlanor.Framework;

public class StoreAndResetLamperPosition : Base {
    DefaultLamper lamp;
    LamperLifeHandler lifeHandler;
    BoostSystem boost;
    /// <summary>
    /// Set by each store and read by the next reset.
    /// </summary>
    bool rainbows = false;

    Vector3 savedPos;
    public float respawnLife = 8;

    public GameObject coinRespawn;
    public GameObject fireballRespawn;

    /// <summary>
    /// Used when the store event gives no explicit coin or fireball distance.
    /// </summary>
    public float defaultRespawnDistance;
    float coinRespawnDistance;
    float fireballRespawnDistance;
    bool spawnCoins;
    /// <summary>
    /// Not set in OnAwake; it starts false as a C# default and is rewritten on every store.
    /// </summary>
    bool spawnFireball;

    protected override void OnStart()
    {   
    }

    protected override void OnAwake()
    {
        rainbows = false;
        spawnCoins = false;
    }

    protected override IEnumerable<Channel> Channels
    {
        get
        {
            return new Channel[] {
                new Channel("TutorialEvent", this.Handler),
            };
        }
    }

    public DefaultLamper Lamp
    {
        get
        {
            if (lamp == null)
            {
                lamp = (DefaultLamper)Baselamper.Instance;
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

    void SpawnCoins()
    {
        // Coins appear on the track at the checkpoint z plus the chosen distance, with x and y at
        // 0.
        Instantiate(coinRespawn, new Vector3(0, 0, savedPos.z + coinRespawnDistance), Quaternion.identity);
    }

    void SpawnFireball()
    {
        Instantiate(fireballRespawn, new Vector3(0, 0, savedPos.z + fireballRespawnDistance), Quaternion.identity);
    }

    /// <summary>
    /// Example: Distance "15" with savedPos.z 40 places coins at z 55. Without Distance,
    /// defaultRespawnDistance is used. float.Parse throws on unreadable text.
    /// </summary>
    void HandleCoins(CustomEvent logicEvent)
    {
        spawnCoins = true;
        if (logicEvent.ContainsKey("Distance"))
        {
            string respawnDistance = (string)logicEvent["Distance"];
            coinRespawnDistance = float.Parse(respawnDistance);
        }
        else
        {
            coinRespawnDistance = defaultRespawnDistance;
        }
    }

    /// <summary>
    /// Same pattern as HandleCoins but reads the separate "FireballDistance" key.
    /// </summary>
    void HandleFireball(CustomEvent logicEvent)
    {
        spawnFireball = true;
        if (logicEvent.ContainsKey("FireballDistance"))
        {
            string fbDistance = (string)logicEvent["FireballDistance"];
            fireballRespawnDistance = float.Parse(fbDistance);
        }
        else
        {
            fireballRespawnDistance = defaultRespawnDistance;
        }
    }

    void Handler(CustomEvent logicEvent)
    {
        // Type is read without a ContainsKey check, unlike the nested keys below.
        string type = (string)logicEvent["Type"];
        if (type == "TutorialNotification")
        {
            if (logicEvent.ContainsKey("TutorialNotification"))
            {
                string notification = (string)logicEvent["TutorialNotification"];
                if (notification == "StoreResetTime")
                {
                    savedPos = Lamp.LamperTransform.position;
                    // Every store rewrites all three flags, so a store that omits "RainbowMode"
                    // turns off rainbows set by an earlier checkpoint.
                    if (logicEvent.ContainsKey("RainbowMode") && (string)logicEvent["RainbowMode"] == "Active")
                    {
                        rainbows = true;
                    }
                    else
                    {
                        rainbows = false;
                    }
                    if (logicEvent.ContainsKey("Coins") && (string)logicEvent["Coins"] == "Active")
                    {
                        HandleCoins(logicEvent);
                    }
                    else
                    {
                        spawnCoins = false;
                    }
                    if (logicEvent.ContainsKey("Fireball") && (string)logicEvent["Fireball"] == "Active")
                    {
                        HandleFireball(logicEvent);
                    }
                    else
                    {
                        spawnFireball = false;
                    }
                }

                if (notification == "ResetToResetTime")
                {
                    // Only z is restored; x and y go to 0.
                    Lamp.transform.position = new Vector3(0, 0, savedPos.z);
                    // Set first so that the rainbow branch below can override it with MaxBoostHP.
                    Lamp.lifeHandler.currentLife = respawnLife;
                    if (spawnCoins && coinRespawn != null)
                    {
                        // Destroys every Coin-tagged object in the scene, not only ones this
                        // component spawned, before the fresh set is placed.
                        GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
                        for (int i = 0; i < coins.Length; i++)
                        {
                            Destroy(coins[i]);
                        }
                        SpawnCoins();
                    }
                    // No fireball clean-up comes first, so each reset adds one more instance of
                    // the prefab.
                    if (spawnFireball && fireballRespawn != null)
                    {
                        SpawnFireball();
                    }
                    if (rainbows)
                    {
                        // Rainbow mode restores life to the boost maximum instead of respawnLife.
                        Lamp.lifeHandler.currentLife = Boost.MaxBoostHP;
                        Boost.BeginRainbows();
                    }
                }
            }
        }
    }
}
