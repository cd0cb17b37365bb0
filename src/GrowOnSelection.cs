using UnityEngine;


public class GrowOnSelection : SelectListener {
	private Vector3 initial;
	private bool isTargetted;
	private bool isFilled;
	
	//there's no need for any special selection mechanics here, even with prefabs
	//because this script is always on the item to be growing
	public override void Select ( string Option ) {
		
	}
	
	public override void LogicEventHandler (CustomEvent logicEvent)
	{
		// Once filled, target events no longer change isTargetted until an empty or select cursor
		// event.
		if(IsTargetEvent(logicEvent) && !isFilled)
		{
			isTargetted = IsBeingTargetted(logicEvent);
		}
		
		if(isTargetted)
		{
			// Adds the same tiny step to the base scale each time, so the grown size is fixed
			// rather than cumulative.
			gameObject.transform.localScale = new Vector3(0.0005f, 0.0005f, 0f) + initial;
		}
		else
		{
			gameObject.transform.localScale = initial;
		}
		
		if(IsCursorEmptyEvent(logicEvent) || IsCursorSelectEvent(logicEvent))
		{
			isFilled = false;
			isTargetted = false;
		}
	}
	
	void Start () {
		// Initial scale is forced to this tiny value regardless of the prefab, and stored as the
		// rest size.
		transform.localScale = new Vector3(0.001f, 0.001f, 0f);
		initial=gameObject.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
