/*
 * Runs one timed step of the tutorial chain. It waits on the "TutorialEvent" channel for a
 * TutorialNotification whose ID equals id. It then asks the context menu spawner to show its
 * panel, rebroadcasts the inspector-configured events and starts DisplayTimer. The timer counts
 * only unpaused frame time; BackwardsMovement and BackwardsMovementCorrected notifications flip
 * the shared paused flag, and the timer turns each flip into a hide or re-show on the "Logic"
 * channel. When the time is used up, the panel is hidden, the code waits `wait` seconds and then
 * broadcasts a notification whose ID is `next`.
 */
using System.Collections;
using System.Collections.Generic;
using AM;
using UnityEngine;
using Norlanor.Framework;
using Norlanor.Game;

public class EventBasedContextUI : Base 
{
    /// <summary>
    /// Inspector-editable list of key/value pairs; OnAwake turns each TutorialEvent into one
    /// CustomEvent.
    /// </summary>
    [System.Serializable]
    public struct TutorialEvent
    {
        public List<EventKeyValuePair> evnt;

        public TutorialEvent(List<EventKeyValuePair> events)
        {
            evnt = events;
        }
    }

    public List<TutorialEvent> EventValues;
    /// <summary>
    /// Built from EventValues in OnAwake; every entry is rebroadcast each time this step is
    /// displayed.
    /// </summary>
    List<CustomEvent> events;

    public float timeToDisplay;
    public string id;
    public string next;

    bool displayed = false;
    /// <summary>
    /// Seconds, in scaled time, between hiding the panel and triggering the next step.
    /// </summary>
    public float wait;

    /// <summary>
    /// Written by Handler through the backwards-movement notifications and polled once per frame by
    /// DisplayTimer.
    /// </summary>
    bool paused = false;

    protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
        events = new List<CustomEvent>();

        CustomEvent ce;
        foreach (var v in EventValues)
        {
            ce = new CustomEvent();
            foreach (var kvp in v.evnt)
            {
                // Each pair is written through the CustomEvent indexer, so one TutorialEvent
                // yields one event with all its keys.
                ce[kvp.key] = kvp.value;
            }
            events.Add(ce);
        }

        paused = false;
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

    /// <summary>
    /// Show the panel, announce the configured events, then restart the countdown. Stopping
    /// "DisplayTimer" by name first makes a repeated trigger restart the countdown instead of
    /// running a second timer beside the first.
    /// </summary>
    void DisplayHelper(CustomEvent ce)
    {
        HandleDisplayNewContextUI();
        foreach (CustomEvent c in events)
        {
            // These go out on "TutorialEvent", so they reach every listener on that channel, this
            // component's own Handler included.
            CustomEventStream.Instance.Broadcast(c, "TutorialEvent");
        }
        StopCoroutine("DisplayTimer");
        StartCoroutine("DisplayTimer");

    }

    /// <summary>
    /// Picks which text keys the spawner should use. For id "step": a non-empty "step_Title" entry
    /// sends Title "step_Title" and Description "step_Description". Failing that, an existing
    /// "step_01" sends "step_01" and "step_02". Otherwise Description is "step" itself. The event
    /// carries keys, not the text.
    /// </summary>
    void HandleDisplayNewContextUI()
    {
        NotificationEvent ne = new NotificationEvent("Display");
        ne["Channel"] = id;

        string contextTitle = ContextMenuTextDictionary.Instance[id + "_Title"];
        if (contextTitle != null && contextTitle != string.Empty)
        {
            ne["Title"] = id + "_Title";
            ne["Description"] = id + "_Description";
        }
        else if (ContextMenuTextDictionary.Instance[id + "_01"] != null)
        {
            ne["Description"] = id + "_01";
            ne["Description_02"] = id + "_02";
        }
        else
        {
            ne["Description"] = id;
        }

        CustomEventStream.Instance.Broadcast(ne, "ContextMenuSpawner");
    }

    /// <summary>
    /// Records an analytics event for the step, then asks "Logic" listeners to display the message
    /// for this id. HideMessage is its counterpart.
    /// </summary>
    void ShowMessage()
    {
        AnalysisEvent ae = new AnalysisEvent("tutorial_text_displayed");
        ae.AddLayer("tutorial_text_id");
        ae.AddLayer(id);

        AnalysisManager.ReportDesign(ae);

        NotificationEvent ne = new NotificationEvent();
        ne["Notification"] = "Display";
        ne["Channel"] = id;

        CustomEventStream.Instance.Broadcast(ne, "Logic");
    }

    /// <summary>
    /// Advances only on unpaused frames. wasPaused detects changes: entering pause calls
    /// HideMessage once, and leaving pause calls ShowMessage once and takes one second off the
    /// timer. Example: timeToDisplay 5, paused at 3.0, then resumed: timer drops to about 2.0, so
    /// about 3 more seconds are needed. Time.deltaTime is zero while timeScale is 0, so the
    /// countdown also stops then.
    /// </summary>
    IEnumerator DisplayTimer()
    {
        float timer = 0;
        bool wasPaused = false;
        while (timer < timeToDisplay)
        {
            if (!paused)
            {
                timer += Time.deltaTime;
                // On the first frame wasPaused and paused are both false, so ShowMessage runs only
                // when play resumes after a pause.
                if (paused != wasPaused)
                {
                    ShowMessage();
                    timer--;
                }
            }
            else
            {
                if (paused != wasPaused)
                {
                    HideMessage();
                }
            }
            wasPaused = paused;
            yield return null;
        }
        // Runs once the loop ends. WaitForSeconds uses scaled time, so the gap before the next
        // step also stops while timeScale is 0.
        HandleHideNewContextUI();
        yield return new WaitForSeconds(wait);

        TriggerNextEvent();
    }

    void HandleHideNewContextUI()
    {
        NotificationEvent ne = new NotificationEvent("Hide");
        ne["Channel"] = id;

        CustomEventStream.Instance.Broadcast(ne, "ContextMenuSpawner");
    }

    void HideMessage()
    {
        NotificationEvent ne = new NotificationEvent();
        ne["Notification"] = "Hide";
        ne["Channel"] = id;

        CustomEventStream.Instance.Broadcast(ne, "Logic");
    }

    /// <summary>
    /// Hands control to whichever listener has id equal to next, using the same message shape that
    /// Handler accepts.
    /// </summary>
    void TriggerNextEvent()
    {
        CustomEvent ce = new CustomEvent();
        ce["Type"] = "TutorialNotification";
        ce["ID"] = next;
        CustomEventStream.Instance.Broadcast(ce, "TutorialEvent");
    }

    void HandleBackwardsMovement()
    {
        paused = true;
    }

    void HandleBackwardsCorrection()
    {
        paused = false;
    }

    /// <summary>
    /// Casts Type to string before checking it. A single event can both start the display and
    /// change the paused flag, because the ID check and the TutorialNotification check are
    /// independent.
    /// </summary>
    void Handler(CustomEvent ce)
    {
        if ((string)ce["Type"] == "TutorialNotification")
        {
            if (ce.ContainsKey("ID") && (string)ce["ID"] == id)
            {
                DisplayHelper(ce);
            }
            if (ce.ContainsKey("TutorialNotification"))
            {
                if (ce["TutorialNotification"].Equals("BackwardsMovement"))
                {
                    HandleBackwardsMovement();
                }

                if (ce["TutorialNotification"].Equals("BackwardsMovementCorrected"))
                {
                    HandleBackwardsCorrection();
                }
            }
        }
    }

    /// <summary>
    /// Freezes scaled time while the application is paused. Resuming always sets timeScale to 1,
    /// whatever value it had before the pause.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            Time.timeScale = 1;
        }
        else
            Time.timeScale = 0;
    }
}
