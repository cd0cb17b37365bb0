/*
 * Listens on the channel named by channel. When an event's eventKey value equals eventValue, it
 * waits waitSecond seconds and then raises a new event, built from the targets pairs, on
 * targetChannel.
 */
using Norlanor.Framework;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventTriggerAlarm : Base
{
    private delegate void Execute();
    [System.Serializable]
    public struct KeyValue
    {
        public string key;
        public string value;
    }
    public KeyValue[] targets;
    public string channel = "tutorial_biteyReminder";
    public string eventKey = "Description";
    public string eventValue = "tutorial_biteyReminder";
    public string targetChannel = string.Empty;
    public float waitSecond = 3f;

    protected override void OnStart()
    {

    }

    protected override void OnAwake()
    { 
    
    }

    protected override IEnumerable<Channel> Channels
    {
        // Returns a new array on each read, binding Handler to whatever channel holds at that
        // moment.
        get { return new[] { new Channel(channel, Handler) }; }
    }
    
    private IEnumerator ExecuteIn(float sec, Execute exec)
    {
        // WaitForSeconds uses scaled game time, so a time scale of 0 holds the event back.
        yield return new WaitForSeconds(sec);
        exec();
    }

    void Handler(CustomEvent evnt)
    {
        // Equals matches only a stored string with the same text; an int 3 does not match an
        // eventValue of "3".
        if (evnt.ContainsKey(eventKey) && evnt[eventKey].Equals(eventValue))
        {
            // Each match starts its own delay, so two matches within waitSecond raise two events.
            StartCoroutine(ExecuteIn(waitSecond, delegate
            {
                // Built when the delay ends. A later duplicate key in targets overwrites an
                // earlier one, and the event has no "Type" unless targets supplies it.
                CustomEvent e = new CustomEvent();
                foreach (KeyValue kv in targets)
                {
                    e[kv.key] = kv.value;
                }
                Raise(e, targetChannel);
            }));
        }
    }
}
