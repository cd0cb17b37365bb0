/*
 * Makes an object respond to the gaze cursor. When the Logic stream names it as the target, it
 * plays a hover sound and tints the cursor to approve or disapprove; in rose mode it also spawns
 * one bar per Choice around the cursor. A Select action on the UI channel while targeted sends
 * OnChoiceMade with Yup or Nope, which reports analytics, plays the matching sound and clears the
 * bars. Bars also clear when the cursor strays or on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using Norlanor.Framework;

public class CursorSelectable : Base {
	public const string CancelChoiceEventKey = "CancelChoice";
	/// <summary>
	/// Shared by all instances, so only one object's rose bars exist at a time; selfBarsAlive marks
	/// the instance that owns them.
	/// </summary>
	static bool _barsAlive;

	[System.Serializable]
	public struct Choice {
		public float Rotation;
		public float BarLength;
		public GameObject Prefab;
		public AudioClip Sound;
	}

	protected override IEnumerable<Channel> Channels { get {
			return new Channel[] { 
				new Channel(OnTarget, "Logic"),
				new Channel(OnSelect, "UIChannel"),
			};
		} }

	public bool InitialApproveState;
	List<SelectionRoseArm> LiveBars = new List<SelectionRoseArm>();
	Dictionary<string, Choice> choiceDictionary;
	Transform cameraTrans;
	CursorSelectionDisapprover disapprover;
	Transform CursorTrans;
	bool isTargetted;
	bool selfBarsAlive;
	float hoverDuration;
	
	public bool reportAnalytic = false;
	public string reportKey = "play_button";

	public GameObject RoseBarPrefab;
	public float RoseBarSpawnDuration = 0.5f;
	public AudioSource SoundSource;
	public AudioClip HoverSound;
	public AudioClip OutOfBoundsSound;
	public List<Choice> Choices;

	protected override void OnStart () {
		CursorTrans = CursorNewer.Instance.ObjectTransform;
	}
	
	protected override void OnAwake () {
		cameraTrans = Camera.main.transform;
		disapprover = GetComponent<CursorSelectionDisapprover>();
		// Only fills in an approval state that nothing has set yet, so a value already set by
		// another component is kept.
		if (disapprover != null && !disapprover.DisapproveSelection.HasValue) {
			disapprover.DisapproveSelection = !InitialApproveState;
		}
		
		var soundSource = GetComponent<AudioSource>();
		if (soundSource != null) {
			SoundSource = soundSource;
		}
		
		choiceDictionary = new Dictionary<string, Choice>();
		
		var numChoices = Choices.Count;
		for (int i = 0; i < numChoices; i++) {
			var choice = Choices[i];
			// Keyed by prefab name, which is also each bar's ID and the key OnChoiceMade looks up;
			// a later choice with the same prefab name replaces an earlier one.
			choiceDictionary[choice.Prefab.name] = choice;
		} 
	}

	void Update () {
		if (selfBarsAlive) {
			// Leaving the bars' area plays the out-of-bounds sound and removes them without a deny
			// report; while inside, hover time accumulates when analytics are on.
			if (!InRange()) {
				if (OutOfBoundsSound != null) {
					SoundSource.PlayOneShot(OutOfBoundsSound);
				}
				Clear(false);
			}
			else if (reportAnalytic)
			{
				hoverDuration += Time.deltaTime;
			}
		}
	}

	protected void OnDisable () {
		Clear(false);
		base.OnDisable();
	}

	public void Clear (bool report = true) {
		// Internal callers pass false except when another target takes over from a targeted
		// object, which reports a deny.
		if (report)
		{
			AM.AnalysisManager.ReportDesign(reportKey + "_deny");
		}
		
		var numBars = LiveBars.Count;
		for (int i = 0; i < numBars; i++) {
			LiveBars[i].SendMessage("Die", SendMessageOptions.DontRequireReceiver);
		}
		LiveBars.Clear();
		_barsAlive = false;
		selfBarsAlive = false;
		hoverDuration = 0;
	}

	public void SpawnChoices () {
		if (!_barsAlive) {
			_barsAlive = selfBarsAlive = true;

			AM.AnalysisManager.ReportDesign("rose_bar_displayed");
		
			var numChoices = Choices.Count;
			for (int i = 0; i < numChoices; i++) {
				// Each bar is yawed to the camera's heading and rolled by its choice's Rotation;
				// for example, Rotation 90 with camera yaw 30 gives Euler(0, 30, 90).
				Quaternion rot = Quaternion.Euler(0,cameraTrans.eulerAngles.y, Choices[i].Rotation);

				var bar = PrefabHelper.SpawnAsChild(RoseBarPrefab, CursorTrans.position, rot, CursorNewer.Instance.gameObject);
				var barScript = bar.GetComponent<SelectionRoseArm>();
				barScript.SourceTransform = transform;
				barScript.FinalYScale = Choices[i].BarLength;
				barScript.Prefab = Choices[i].Prefab;
				barScript.ID = barScript.Prefab.name;
				barScript.Duration = RoseBarSpawnDuration;
				LiveBars.Add(barScript);
			}
		}
	}	

	/// <summary>
	/// The squared cross-product magnitude equals the squared distance from the point to the
	/// infinite line through a and b, scaled by the squared length of b - a.
	/// </summary>
	static float SqDistanceToLine (Vector3 a, Vector3 b, Vector3 point) {
		return Vector3.Cross(b - a, point - a).sqrMagnitude;
	}

	static float SqDistance (Vector3 a) {
		return a.sqrMagnitude;
	}

	bool InRange () {
		// The cursor is in range within 0.5 units of the bars' shared inner point, of any bar's
		// outer end, or of the line test below, compared as squares against 0.25.
		float range = 0.5f;
		float sqRange = range * range;
		
		Vector3 cursorPos = CursorTrans.position;
		Vector3 innerPos = LiveBars[0].transform.position;
		if (SqDistance(cursorPos - innerPos) < sqRange)
		{
			return true;
		}
		var numBars = LiveBars.Count;
		for (int i = 0; i < numBars; i++) {
			Vector3 outerPos = LiveBars[i].DestTrans.position;
			if (SqDistance(outerPos - cursorPos) < sqRange) {
				return true;
			}
			if (SqDistanceToLine(innerPos, outerPos, cursorPos) < sqRange) {
				return true;
			}
		}
		return false;
	}

	void OnTarget (CustomEvent ce) {
		// Events naming another object clear this one's bars, while a null target leaves them
		// alive but still ends the targeted state.
		if (ce is NotificationEvent && ce["Notification"].Equals("Target")) {
			if (gameObject.Equals(ce["Target"])) {
				if (HoverSound != null) {
					SoundSource.PlayOneShot(HoverSound);
				}
				Clear (false);
				isTargetted = true;
				CustomEvent colorChangeEvent = CursorColorChanger.GetColorChangeRequestEvent(CursorColorChanger.StaticNeutralColor);
				// A missing disapprover or an unset state counts as approved.
				if (disapprover != null && disapprover.DisapproveSelection.GetValueOrDefault()) {
					colorChangeEvent = CursorColorChanger.GetColorChangeRequestEvent(CursorColorChanger.StaticDisapproveColor);
				}
				else {
					colorChangeEvent = CursorColorChanger.GetColorChangeRequestEvent(CursorColorChanger.StaticApproveColor);
					if (CursorNewer.USE_ROSE) {
						SpawnChoices();
					}
				}
			CustomEventStream.Instance.Broadcast(colorChangeEvent, "Logic");
			}
			else {
				if (ce["Target"] != null) {
					Clear(isTargetted);
				}
				isTargetted = false;
			}
		}
	}

	void OnSelect (CustomEvent ce) {
		if (ce is ActionEvent && ce["Action"].Equals("Select")) {
			if (isTargetted) {
				if (disapprover != null && disapprover.DisapproveSelection.GetValueOrDefault()) {
					SendMessage("OnChoiceMade", "Nope", SendMessageOptions.DontRequireReceiver);
					CursorNewer.Instance.BlipCursor();	
				}
				else {
					SendMessage("OnChoiceMade", "Yup", SendMessageOptions.DontRequireReceiver);
					CursorNewer.Instance.BlipCursor();
				}
			}
		}
	}

	/// <summary>
	/// The continue keys report the coin bank, and on confirm also the chunks passed as
	/// coins_spent, each followed by a bare event; other keys report key_confirm.
	/// </summary>
	void OnChoiceMade (string choice) {
		//analytic
		if (reportKey.Equals("continue_button_fail"))
		{

			AM.AnalysisEvent design = new AM.AnalysisEvent("continue_button_fail");
			design.AddLayer("current_bank");
			design.Value = PlayerData.GetCoinCount();
			AM.AnalysisManager.ReportDesign(design);

			design = new AM.AnalysisEvent("continue_button_fail");
			AM.AnalysisManager.ReportDesign(design);
		}
		else if (reportKey.Equals("continue_button"))
		{
			//analytic
			AM.AnalysisEvent design = new AM.AnalysisEvent("continue_button_confirm");
			design.AddLayer("current_bank");
			design.Value = PlayerData.GetCoinCount();
			AM.AnalysisManager.ReportDesign(design);

			design = new AM.AnalysisEvent("continue_button_confirm");
			design.AddLayer("coins_spent");
			design.Value = LevelCreator.TotalChunksPassed;
			AM.AnalysisManager.ReportDesign(design);

			design = new AM.AnalysisEvent("continue_button_confirm");
			AM.AnalysisManager.ReportDesign(design);
		}
		else
		{
			AM.AnalysisManager.ReportDesign(reportKey + "_" + "confirm");
		}
		
		if (choiceDictionary.ContainsKey(choice)) {
			var c = choiceDictionary[choice];
			if (c.Sound != null) {
				SoundSource.PlayOneShot(c.Sound);
			}
		}
		
		Clear(false);
	}
}
