/*
 * Tracks pause and death state through one shared instance and drives pausing with the time scale
 * and notifications. Escape or RequestPause freezes time and broadcasts Pause on the pause
 * channel. A Resume notification on that channel, from any sender including this class, restores
 * the time scale and clears the flag. Death and Revived on the Logic channel toggle the death
 * flag, which changes what Escape does. Update samples real time every frame, so PausedDeltaTime
 * still works while the time scale is zero.
 */
using UnityEngine;
using System.Collections;
public class PauseManager : Norlanor.Framework.Base {
	
	public const string PauseValue = "Pause";
	public const string ResumeValue = "Resume";
	public const string EscapeValue = "Escape";
	public const string PauseResumeChannel = "PauseChannel";
	
	/// <summary>
	/// The first PauseManager to run its awake step claims this; later ones remove themselves.
	/// </summary>
	private static PauseManager instance;

	private bool paused;
	public bool Paused{get{return paused;}}

	private bool dead;
	public bool DeathScreenUp{get{return dead;}}

	private float currentRealTime;
	private float previousRealTime;
	
	/// <summary>
	/// Based on real time, so it is unaffected by the time scale. For example, samples of 10.00 and
	/// 10.02 give 0.02.
	/// </summary>
	public float PausedDeltaTime{get{return currentRealTime - previousRealTime;}}
	
	public static PauseManager Instance{
		get{
			
			// The new component's awake step must assign instance before the return below, or this
			// getter returns null.
			if(instance == null){
				
				GameObject managerObject = new GameObject("PauseManager");
				
				managerObject.AddComponent<PauseManager>();
				
			}
			
			return instance;
			
		}
	}
	
	protected override System.Collections.Generic.IEnumerable<Norlanor.Framework.Base.Channel> Channels {
		get {
			return new Channel[]{
				new Channel(HandleResumeEvent, PauseResumeChannel),
				new Channel(HandleDeath, "Logic")
			};
		}
	}
	
	protected override void OnStart ()
	{
	}
	
	protected override void OnAwake ()
	{
		if(instance == null){
			
			instance = this;
			
		} else {
			
			// Only the duplicate component is destroyed; its GameObject stays.
			Destroy(this);
			
		}
	}
	
	public void HandleDeath(CustomEvent logicEvent)
	{
		if(logicEvent.ContainsKey("Notification"))
		{
			string notification = (string)logicEvent["Notification"];
			
			switch (notification)
			{
				case "Death":
					
					dead = true;
					
					break;
					
					
					
				case "Revived":
					
					dead = false;
					
					break;
			}
		}

	}
	
	public void RequestPause(){
		
		if(!paused)
		{
			// Time freezes before the broadcast. StartCoroutine runs AsyncRaisePause up to its
			// first yield at once, so listeners receive Pause in this call.
			Time.timeScale = 0;
			
			StartCoroutine(AsyncRaisePause());
			
			paused = true;
		}
	}

	private void HandleResumeEvent(CustomEvent ce){
		// The Resume that Update broadcasts also arrives here, so every resume path restores the
		// time scale in one place.
		if(ce.Contains("Notification") && ce["Notification"].Equals(PauseManager.ResumeValue)){
			Time.timeScale = 1;
			
			paused = false;
		}
	}

	private void Update(){

		if(Input.GetKeyDown(KeyCode.Escape)){
			// While alive, Escape pauses, or resumes if already paused; once dead, Escape only
			// broadcasts an Escape notification on the Logic channel.
			if(!dead && paused){
				CustomEventStream.Instance.Broadcast(new NotificationEvent(PauseManager.ResumeValue), PauseResumeChannel);
			}
			else if(!dead){
				Time.timeScale = 0;
				
				StartCoroutine(AsyncRaisePause());
				
				paused = true;
			}
			else if(dead || paused){

				StartCoroutine(AsyncRaiseEscape());
			}
		}

		// Sampled on every frame, whether or not Escape was handled.
		previousRealTime = currentRealTime;
		currentRealTime = Time.realtimeSinceStartup;
	}

	private IEnumerator AsyncRaiseEscape()
	{
		NotificationEvent pauseResume = new NotificationEvent(PauseManager.EscapeValue);
		CustomEventStream.Instance.Broadcast(pauseResume, "Logic");
		yield return null;
	}
	
	private IEnumerator AsyncRaisePause()
	{
		NotificationEvent pauseResume = new NotificationEvent(PauseManager.PauseValue);
		CustomEventStream.Instance.Broadcast(pauseResume, PauseResumeChannel);
		paused = true;
		yield return null;
	}
}
