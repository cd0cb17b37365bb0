/*
 * Listens on the "Logic" channel and plays the sibling LamperSounds negative sound when an event's
 * "Notification" entry equals "Death". The sound component is looked up once in OnStart and reused
 * for every event.
 */
using UnityEngine;
using System.Collections.Generic;
using Norlanor.Framework;

public class SoundOnDeath : Base
{

    LamperSounds ls;

    protected override void OnStart()
    {
        ls = GetComponent<LamperSounds>();
    }

    protected override void OnAwake() { }

    protected override IEnumerable<Channel> Channels
    {
        get
        {
            return new[]
            {
                new Channel("Logic", OnDeathPlaySound)
            };
        }
    }

    void OnDeathPlaySound(CustomEvent ce)
    {

        // Checking the key first means events without a notification are ignored instead of being
        // indexed.
        if (ce.ContainsKey("Notification"))
        {
            if (ce["Notification"].Equals("Death"))
            {
                ls.PlayNegativeSound();
            }
        }
    }
}
