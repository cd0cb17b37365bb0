/*
 * Holds a trapped character inside a lamp and releases it on rescue. Start spawns TrappedLamper as
 * a child at 0.7 scale, half a unit up. A UI-stream notification whose Channel is RescuedLamper,
 * as LamperInRange broadcasts after a reveal, calls FreeLamper. FreeLamper opens the lamp, plays
 * the lamper's flourish, reports five character_found analysis events, and then scales and raises
 * the lamper over TimeToScaleUpLamper.
 */
using System.Collections;
using UnityEngine;

public class LamperInLamp : Norlanor.Framework.Base
{
	#region public variables

	public GameObject TrappedLamper;
    public float TimeToScaleUpLamper;
	#endregion

	#region private variables

	private Transform TrappedLamperTransform;

	private Animator LampAni;
	private Animator LamperAni;

	#endregion
	protected override void OnAwake()
	{
	}

	protected override void OnStart()
    {
    }

    protected override System.Collections.Generic.IEnumerable<Norlanor.Framework.Base.Channel> Channels
	{
		get
		{
			// Each access builds a new channel object that subscribes EventHandler to the UI
			// stream.
			Norlanor.Framework.Base.Channel ReleaseLampers = new Norlanor.Framework.Base.Channel("UI", new CustomEventHandler(EventHandler));
			return new Norlanor.Framework.Base.Channel[] {ReleaseLampers};
		}
	}

	// Use this for initialization
	void Start()
	{
		// With no prefab set, nothing is spawned and TrappedLamperTransform stays null.
		if (TrappedLamper == null) return;
		LampAni = GetComponentInChildren<Animator>();
		GameObject LamperObj = Instantiate(TrappedLamper);
		TrappedLamperTransform = LamperObj.transform;
		TrappedLamperTransform.parent = gameObject.transform;
		TrappedLamperTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		TrappedLamperTransform.localPosition = new Vector3(0, 0.5f, 0);
		TrappedLamperTransform.localEulerAngles = new Vector3(0, 0, 0);
	}

    
    private void EventHandler(CustomEvent ce)
	{
		// The event must pass the Contains check for Notification and Channel and carry
		// RescuedLamper as its Channel; other UI events are ignored.
		if (ce.Contains("Notification", "Channel") && ce["Channel"].Equals("RescuedLamper"))
		{
			FreeLamper();
        }
    }
    
    /// <summary>
    /// Animates the lamper escaping from lamp
    /// </summary>
    public void FreeLamper()
    {
        // Get initial references for animators
        LampAni = GetComponentInChildren<Animator>();
		// Both animators must exist, the lamper's taken from the first LamperInRange found among
		// the children. Otherwise the release, the analytics and both animations are all skipped.
		LamperInRange lamper = GetComponentInChildren<LamperInRange>();
		LamperAni = lamper != null ? lamper.gameObject.GetComponentInChildren<Animator>() : null;
		if (LamperAni == null || LampAni == null)
		{
			return;
		}

		LampAni.SetTrigger("Open the Cage");
        LamperAni.SetTrigger("flourish");

        // All five events share the name character_found and differ only in layers or value:
        // character name, chunk name, environment name, current difficulty, and the player's coin
        // count.
        AM.AnalysisEvent eventToLog;
        // Log an event for the analysis manager
        eventToLog = new AM.AnalysisEvent("character_found");
		eventToLog.AddLayer("character");		
		eventToLog.AddLayer(TrappedLamper.name);
		AM.AnalysisManager.ReportDesign(eventToLog);

        eventToLog = new AM.AnalysisEvent("character_found");
        eventToLog.AddLayer("chunk");
        eventToLog.AddLayer(LevelCreator.instance.CurrentChunk.name);
        AM.AnalysisManager.ReportDesign(eventToLog);

        // Environment
        eventToLog = new AM.AnalysisEvent("character_found");
        eventToLog.AddLayer("environment");
        eventToLog.AddLayer(((Chunk)LevelCreator.instance.CurrentChunk).Environment.name);
        AM.AnalysisManager.ReportDesign(eventToLog);

		eventToLog = new AM.AnalysisEvent("character_found");
		eventToLog.AddLayer("current_difficulty");
		eventToLog.Value = LevelCreator.instance.CurrentDifficulty;
		AM.AnalysisManager.ReportDesign(eventToLog);

		eventToLog = new AM.AnalysisEvent("character_found");
		eventToLog.AddLayer("current_bank");
		eventToLog.Value = PlayerData.GetCoinCount();
        AM.AnalysisManager.ReportDesign(eventToLog);

        // Coroutine: Scale Lamper up
        StartCoroutine(ScaleUpLamper(TimeToScaleUpLamper));
        // The two coroutines run side by side over the same duration.
        StartCoroutine(MoveUpLamper(TimeToScaleUpLamper));
    }
    IEnumerator MoveUpLamper(float time)
    {
        Vector3 Initial = new Vector3(0, 0, 0);
        Vector3 Final = new Vector3(0, 2, 0);

        var elapsedTime = 0f;
        // With a time of 2, after 1 s the lamper sits at local y 1 and, in ScaleUpLamper, at scale
        // 1.85. A time of zero skips the loop and assigns Final directly.
        while (elapsedTime < time)
        {
            elapsedTime += Time.deltaTime;
            TrappedLamperTransform.localPosition = Vector3.Lerp(Initial, Final, elapsedTime / time);
            yield return new WaitForEndOfFrame();

        }
        TrappedLamperTransform.localPosition = Final;
    }

    IEnumerator ScaleUpLamper(float time)
    {
        Vector3 Initial = new Vector3(0.7f, 0.7f, 0.7f);
        Vector3 Final = new Vector3(3, 3, 3);
        var elapsedTime = 0f;

        while (elapsedTime < time) 
        {
            elapsedTime += Time.deltaTime;
            TrappedLamperTransform.localScale = Vector3.Lerp(Initial, Final, elapsedTime / time);
            yield return new WaitForEndOfFrame();

        }
        TrappedLamperTransform.localScale = Final;
    }
}
