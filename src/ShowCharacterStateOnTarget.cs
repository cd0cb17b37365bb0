/*
 * Shows the character state text while this object is the target and hides it when a target
 * notification names any other object. LogicEventHandler ignores events that are not "Target"
 * notifications and does nothing before Start has cached the text control.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(CharacterSelectStateTextControl))]
public class ShowCharacterStateOnTarget : LogicListener
{
    private CharacterSelectStateTextControl control;
    void Start()
    {
        control = GetComponent<CharacterSelectStateTextControl>();
    }
    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        if (IsTargetEvent(logicEvent) && control != null)
            control.ShowText = IsTargetted(logicEvent);
    }
    public bool IsTargetEvent(CustomEvent info)
    {
        return (string)info["Type"] == "Notification" && (string)info["Notification"] == "Target";
    }
    public bool IsTargetted(CustomEvent info)
    {
        return info.ContainsKey("Target") && ((GameObject)info["Target"]) == gameObject;
    }
}
