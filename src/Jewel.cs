/*
 * A collectable jewel that, on enable, clears isUsed, plays its idle animation and records its
 * position. Collecting it spawns collectEffect at that position and raises an AddJewel
 * notification with value 1 on the Logic channel. It also increments the collector's ManualBoost
 * boost coins.
 */
using UnityEngine;
using System.Collections;

public class Jewel : AbstractCollectable
{

    public GameObject collectEffect;
    private Vector3 jewelPos;


    void OnEnable()
    {
        isUsed = false;
        myAnimator.SetTrigger("idle");
        jewelPos = transform.position;
    }

    public override void Collect(Baselamper baseLamper, bool flourish = false)
    {
        // Always passes flourish as false.
        base.Collect(baseLamper, false);
    }

    protected override void OnCollect(Baselamper baseLamper)
    {
        Instantiate(collectEffect, jewelPos, Quaternion.identity);
        print("Here");
        NotificationEvent ne = new NotificationEvent("AddJewel");
        ne["AddJewel"] = 1;
        AsyncRaiseLogicEvent(ne, "Logic");
        baseLamper.GetComponent<ManualBoost>().IncrementBoostCoins();
    }

    IEnumerator RespawnJewel(float time)
    {
        yield return new WaitForSeconds(time);
        isUsed = false;
    }
}
