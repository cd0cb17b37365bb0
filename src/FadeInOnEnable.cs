/*
 * Shows or hides a set of choices in response to logic Action events. At Start the object is made
 * transparent and its direct children are put to sleep. FadeInChoices fades it to half alpha,
 * disables colliders across the scene and wakes the children. FadeOutChoices fades it to zero,
 * re-enables those same colliders and puts the children to sleep again.
 */
using UnityEngine;

public class FadeInOnEnable : LogicListener 
{
	public float FadeInDelay;
	private float FadeTime = 1f;
	private FadeRenderer alph;
	private Collider[] colliders;
	
	public override void LogicEventHandler(CustomEvent logicEvent){
		string toCheck = (string)logicEvent["Type"];
		switch(toCheck){
		case "Action":
			HandleAction (logicEvent);
			break;
		}
	}
	
	private void Start(){
		alph =  GetComponent<FadeRenderer>();
		alph.SetAlpha(0); ChildcareHelper.SleepFirstLevelOfChildren(gameObject, true);
	}
	
	
	private void HandleAction(CustomEvent logicEvent){
		string toCheck = (string)logicEvent["Action"];
		
		switch(toCheck){
		case "FadeInChoices":
			alph.Fade(FadeTime, 0.5f, 0);
			
			//get all the colliders
			if(colliders == null)
			{
				// The scene's colliders are looked up once, on the first fade-in. Later fade-ins
				// and fade-outs reuse that array, so colliders created afterwards are never
				// toggled.
				colliders = GameObject.FindObjectsOfType<Collider>();
			}
			
			//turn them off
			foreach(Collider c in colliders)
			{
				c.enabled = false;
			}

			ChildcareHelper.SleepFirstLevelOfChildren(gameObject, false);
			break;
		
		case "FadeOutChoices":
			alph.Fade(FadeTime, 0f, 0);
			
			//turn colliders back on.
			foreach(Collider c in colliders)
			{
				c.enabled = true;
			}

			ChildcareHelper.SleepFirstLevelOfChildren(gameObject, true);
			break;
		}
	}
}
