/*
 * Decides what touching this obstacle does to the player, checking states in priority order. In
 * fireball mode the obstacle shrinks and grants life and coins with a floating "+N". In rainbow
 * mode it shrinks and ends the rainbows after 0.1 s with life set to 8. With a manual boost coin
 * available, it spends the coin on a 6-second fireball, grants coins and hides the reminder.
 * Otherwise it sends a checkpoint reset on "TutorialEvent" and shows the reminder panel. Player
 * components are resolved lazily from Baselamper.Instance and cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialDeathCauseHandler : MonoBehaviour
{
    /// <summary>
    /// Coins granted per smashed obstacle; with the default the floating text reads "+3".
    /// </summary>
    public int coinsFromObstacle = 3;
    public int lifeFromObstacle = 2;
    Vector3 savedPos;

    DefaultLamper lamp;
    LamperLifeHandler lifeHandler;
    BoostSystem boost;
    AnimateShardText obstacleShards;
    TextMesh shardTextFromObstacle;
    LamperScoreTracker scoreTracker;
    ManualBoost manBoost;

    public static bool BoostModeStaticBool = true;
    float resetTime;
    Animator anim;
    public string reminderChannel;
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

    public AnimateShardText ObstacleShards
    {
        get
        {
            if (obstacleShards == null)
            {
                // The first AnimateShardText anywhere in the player's hierarchy;
                // ShardTextFromObstacle then searches beneath it for the TextMesh.
                obstacleShards = Lamp.GetComponentInChildren<AnimateShardText>();
            }

            return obstacleShards;
        }
    }

    public TextMesh ShardTextFromObstacle
    {
        get
        {
            if (shardTextFromObstacle == null)
            {
                shardTextFromObstacle = ObstacleShards.gameObject.GetComponentInChildren<TextMesh>();
            }

            return shardTextFromObstacle;
        }
    }
    public LamperScoreTracker ScoreTracker
    {
        get
        {
            if (scoreTracker == null)
            {
                scoreTracker = Lamp.GetComponent<LamperScoreTracker>();
            }
            return scoreTracker;
        }
    }
    public ManualBoost ManBoost
    {
        get
        {
            if (manBoost == null)
            {
                manBoost = Lamp.GetComponent<ManualBoost>();
            }
            return manBoost;
        }
    }

    public Animator Anim
    {
        get
        {
            if (anim == null)
            {

                // GetComponentInParent also checks this object itself; children are searched only
                // if nothing is found up the chain.
                anim = gameObject.GetComponentInParent<Animator>();

                if (anim == null)
                {
                    anim = GetComponentInChildren<Animator>();
                }
            }
            return anim;
        }
    }

    /// <summary>
    /// Prefers a ShrinkScript on this object or a parent, else fires the "shrink" animator trigger.
    /// With neither present nothing happens.
    /// </summary>
    public void Shrink()
    {
        ShrinkScript shrinkScript = GetComponentInParent<ShrinkScript>();
        if (shrinkScript)

            shrinkScript.Shrink();
        else
        {
            if (Anim != null)
                Anim.SetTrigger("shrink");

        }
    }
    /// <summary>
    /// Shrinks at once, then after 0.1 s of scaled time stops rainbows and sets life to a fixed 8.
    /// </summary>
    IEnumerator EndRainbows()
    {
        Shrink();
        yield return new WaitForSeconds(0.1f);
        Boost.StopRainbows();
        LifeHandler.currentLife = 8f;
    }

    void OnTriggerEnter(Collider other)
    {
        // Checks the collider's own tag, not its parent's as the web and bitey handlers do.
        if (other.tag == "Player")
        {
            // The order of these branches sets priority. Example: IsBallin and canBoost both true
            // takes the first branch, so no boost coin is spent.
            if (BoostSystem.IsBallin)
            {
                Shrink();
                LifeHandler.IncrementLife(lifeFromObstacle);
                ScoreTracker.IncrementCoinsFromFireball(coinsFromObstacle);
                ShardTextFromObstacle.text = "+" + coinsFromObstacle;
                ObstacleShards.Play();


            }
            else if (BoostSystem.IsFabulous)
            {
                Shrink();
                StartCoroutine("EndRainbows");
            }
            else if (ManBoost.canBoost)
            {
                Shrink();
                // The fireball starts before the coin is consumed; the reminder is hidden because
                // the boost was used.
                Boost.ActivateFireball(6f);
                ManBoost.UseBoostCoin();
                ScoreTracker.IncrementCoinsFromFireball(coinsFromObstacle);
                ShardTextFromObstacle.text = "+" + coinsFromObstacle;
                ObstacleShards.Play();

              
                        NotificationEvent e = new NotificationEvent("Hide");
                        e["Channel"] = reminderChannel;
                        CustomEventStream.Instance.Broadcast(e , "Logic");
                    
                
            }
            else
            {
                // The reset travels as a TutorialNotification on "TutorialEvent", the form
                // StoreAndResetLamperPosition handles. The reminder goes to "ContextMenuSpawner"
                // with the channel name doubling as the Description key.
                CustomEvent ce = new CustomEvent("TutorialNotification");
                ce["TutorialNotification"] = "ResetToResetTime";
                CustomEventStream.Instance.Broadcast(ce, "TutorialEvent");
                NotificationEvent ne = new NotificationEvent("Display");
                ne["Channel"] = reminderChannel;
                ne["Description"] = reminderChannel;
                CustomEventStream.Instance.Broadcast(ne, "ContextMenuSpawner");

            }
        }
    }
}
