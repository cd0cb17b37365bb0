/*
 * Fires the Visible trigger on a set of Animators, and optionally on every Animator under this
 * object. It does this at startup when VisibleAtStartup is set, and whenever a Display
 * notification arrives for its ListenID. Channels are numbers here, and a ListenID of 0 accepts
 * every Display.
 */
using UnityEngine;

public class DisplayTriggerListener : LogicListener
{
    public bool VisibleAtStartup;

    public Animator[] DisplayTargets;

    public int ListenID;

    private Animator animator;

    public bool DisplayAllChildren = true;
    public bool HideAllChildren = true;

    public Animator[] ChildAnim = new Animator[0];

    void Start()
    {
        if (DisplayAllChildren || HideAllChildren)
        {
            // The collected list includes an Animator on this object itself and replaces any
            // ChildAnim set in the inspector.
            ChildAnim = GetComponentsInChildren<Animator>();
        }


        if (VisibleAtStartup)
        {
            if (DisplayAllChildren)
            {
                for (int i = 0; i < ChildAnim.Length; ++i)
                {
                    ChildAnim[i].SetTrigger("Visible");
                }
            }

            foreach (Animator i in DisplayTargets)
            {
                i.SetTrigger("Visible");
            }
        }
    }

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        string type = (string)logicEvent["Type"];
        switch (type)
        {
            case "Notification":
                HandleNotification(logicEvent);
                break;
        }
    }

    private void HandleNotification(CustomEvent logicEvent)
    {
        string noti = (string)logicEvent["Notification"];
        switch (noti)
        {
            case "Display":
                HandleDisplay(logicEvent);
                break;
        }
    }

    private void HandleDisplay(CustomEvent logicEvent)
    {
        // figure out what channel it's for
        int channel = 0;
        // The senders send the channel as a string; it is read as a number, and one that is not a
        // number is channel 0.
        if (logicEvent.ContainsKey("Channel"))
        {
            int.TryParse(logicEvent["Channel"].ToString(), out channel);
        }

        // filter for the channel
        if (channel == ListenID || ListenID == 0)
        {
            if (DisplayAllChildren)
            {
                for (int i = 0; i < ChildAnim.Length; ++i)
                {
                    ChildAnim[i].SetTrigger("Visible");
                }
            }

            foreach (Animator i in DisplayTargets)
            {
                i.SetTrigger("Visible");
            }
        }
    }
}
