/*
 * When expiry is enabled and the configured date has passed, sends DemoExpired to this object's
 * components when the object wakes.
 */
using System;
using UnityEngine;

public class DemoExpiryChecker : MonoBehaviour
{

    public bool expires;
    private bool expired;
    DateTime expiraryDate;

    public int expiraryYear = 1969;
    public int expiraryMonth = 12;
    public int expiraryDay = 31;

    void Awake()
    {
        expiraryDate = new DateTime(expiraryYear, expiraryMonth, expiraryDay);
        // This compares against local time, and the default date of 1969-12-31 is already in the
        // past.
        expired = expiraryDate < DateTime.Now;

        if (expires && expired)
        {
            SendMessage("DemoExpired", SendMessageOptions.DontRequireReceiver);
        }
    }
}
