/*
 * Base listener that tracks whether this object or one of its direct children is targeted and
 * passes choices to Select. Each event is checked in turn. A Target event updates Targetted. A
 * Choice selection while targeted calls Select with the Choice string. A UIDeselect or Choice
 * selection then clears Targetted. Subclasses override Select and the checks.
 */
using UnityEngine;

public class SelectListener : LogicListener
{
	public bool Targetted;
	private Transform objectTransform;

	void Start()
	{
		objectTransform = transform;
	}

	public virtual void Select(string Option)
	{}

	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		if (IsTargetEvent (logicEvent))
		{
			Targetted = IsBeingTargetted (logicEvent);
		}
		if (Targetted && IsChoiceEvent (logicEvent))
		{
            Select(GetChoice(logicEvent));
		}
			
		// Runs after the choice check, so a choice is delivered before it clears Targetted. The
		// next choice needs a new Target event.
		if (IsCursorEmptyEvent(logicEvent) || IsCursorSelectEvent (logicEvent))
		{
			Targetted = false;
		}
	}

	protected virtual bool IsBeingTargetted(CustomEvent logicEvent)
	{
		GameObject target = (GameObject)logicEvent["Target"];
		// Only direct children count: a target whose parent is this transform matches, but a
		// grandchild does not.
		return target != null && (target == gameObject || target.transform.parent == transform);
	}

	protected virtual bool IsTargetEvent(CustomEvent logicEvent)
	{
		return logicEvent.ContainsKey("Target");
	}
    
	protected virtual bool IsCursorFilledEvent(CustomEvent logicEvent)
	{
		return logicEvent.ContainsKey("Cursor") && (string)logicEvent["Cursor"] == "Filled";
	}
	protected virtual bool IsCursorEmptyEvent(CustomEvent logicEvent)
	{
		return logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "UIDeselect";
	}
    protected virtual bool IsCursorSelectEvent(CustomEvent logicEvent)
    {
        return logicEvent.ContainsKey("Selection") && (string)logicEvent["Selection"] == "Choice";
    }

	protected virtual bool IsChoiceEvent(CustomEvent logicEvent)
	{
		return logicEvent.ContainsKey("Selection") && (string)logicEvent["Selection"] == "Choice";
	}


	protected virtual string GetChoice(CustomEvent logicEvent)
	{
		return (string)logicEvent["Choice"];
	}
}
