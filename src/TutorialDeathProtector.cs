/*
 * Makes a death restart the current scene. A Death notification triggers a fade-out whose
 * destination is the current scene. When the Start action for that same destination arrives, the
 * scene is reloaded.
 */
using UnityEngine;

public class TutorialDeathProtector : LogicListener
{
    // Use this for initialization
    void Start()
    {
        // Adds the "LevelLoader" channel on top of whatever the base class subscribes to, so both
        // routes reach the same handler.
        CustomEventStream.Instance.Subscribe(this.LogicEventHandler, "LevelLoader", true);
    }

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        if (logicEvent["Type"].Equals("Notification") && logicEvent["Notification"].Equals("Death"))
        {
            ActionEvent ae = new ActionEvent("FadeOut");

            ae["Destination"] = Application.loadedLevelName;

            AsyncRaiseLogicEvent(ae, "Fade");
        }
        if (logicEvent["Type"].Equals("Action") && logicEvent["Action"].Equals("Start") &&
                (string)logicEvent["Destination"] == Application.loadedLevelName)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
