/*
 * Keeps the player's run statistics: score, coins, jewels, distance and enemies defeated. It
 * listens on CustomEventStream channels and sends "Notification" and "Action" events to handlers
 * that change the counters, using the multiplier when the matching flag is set. Other scripts also
 * call the public increment methods directly. On death, DeathProcedure shows the death screen,
 * puts the new coins into PlayerData, reports analytics and emits the death score. Most outgoing
 * events are broadcast one frame later through a coroutine. Static prev* fields keep the last
 * death's figures so ReportBestScore can resend them later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AM;

public class LamperScoreTracker : MonoBehaviour {
	private string DeathChannel = "Death";
	
	public float DistanceRecordingFreqeuency;
	/// <summary>
	/// Summed in LateUpdate from the movement component while the lamper is alive; read at death
	/// and truncated to int by ReturnScore.
	/// </summary>
	public double DistanceTraveled;
	public int ScoreGivenByChunks;
	public float ScoreGivenByDistance;
	public int Coins;
    public int EnemiesDefeated;
    public AudioClip FinishSound;
    public AudioClip TopSpotSound;

	/// <summary>
	/// Coins gained since the last reset; it is cleared by EmitNewCoins, by a paid continue and at
	/// the end of DisplayDeathScore.
	/// </summary>
	private int newcoins;
	public int NewCoins {
		get { return this.newcoins; }
		set{ this.newcoins = value; }
	}
	
	public TextMesh text;
	
	private int score;
	public int Score {
		get { return this.score; }
		set{ this.score = value; }
	}
	
	/// <summary>
	/// Kept between minMultiplier and maxMultiplier by SetMultiplier; any value at or below 1 is
	/// stored as 1.
	/// </summary>
	public int multiplier = 1;
	public int maxMultiplier = 7;
	public int minMultiplier;
	public bool doScoreMultiplier;
	public bool doCoinMultiplier;
	
	private int newjewels;
	public int NewJewels {
		get { return this.newjewels; }
		set{ this.newjewels = value; }
	}

	public int ContinueCost = 1;
	public int DeathCount;
    /// <summary>
    /// HandleScoreFinished plays TopSpotSound when this equals 1 and FinishSound otherwise.
    /// </summary>
    private int Top;

	/// <summary>
	/// Set in Awake, so it points to the tracker that woke most recently.
	/// </summary>
	public static LamperScoreTracker instance;

	private LamperMovement lmove;

	public static float amountAnalytic;

	/// <summary>
	/// Written in DisplayDeathScore and read by the static ReportBestScore; all stay 0 until the
	/// first death.
	/// </summary>
	public static float prevTimeSinceLoad;
	public static float prevDistanceTraveled;
	public static float prevNewCoins;
	public static float prevSessionCoins;
	public static float prevBank;
	public static float prevEnemyDefeat;
	public static float prevEnemyScore;
	public static float totalScore;
	public static float newCoinsAnalytic;


    /// <summary>
    /// Order matters: DisplayDeathScore banks and reports coins before DeathCount rises, and the
    /// higher DeathCount is what EmitContinueCost later uses for the continue price.
    /// </summary>
    public void DeathProcedure(int LamperID){
			
		DisplayDeathScore();
		
		DeathCount++;

		EmitDeathScore();
	}
	
	
	void Awake(){
		instance = this;
		
		lmove = GetComponent<LamperMovement>();
		
		// Applies the inspector multiplier through the range check and the on-screen text.
		SetMultiplier(multiplier);
	}
	
	void OnEnable() {
		CustomEventStream.Instance.Subscribe(LogicEventHandler, "Logic", true);
		CustomEventStream.Instance.Subscribe(LogicEventHandler, "Score", true);
		CustomEventStream.Instance.Subscribe(LogicEventHandler, "Exit", true);
		CustomEventStream.Instance.Subscribe(LogicEventHandler, "Main", true);
	}
	
	void OnDisable() {		
	// Unsubscribes only when the stream still exists, since it may already be gone when OnDisable
	// runs.
	if (CustomEventStream.Exists) {
			CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "Logic");
			CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "Score");
			CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "Exit");
			CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "Main");
			}
		}

	void LateUpdate(){		
		if(lmove.isAlive){
			
			// LateUpdate runs after every Update of the frame, and each frame's MoveDistance
			// length is added once.
			DistanceTraveled += lmove.MoveDistance.magnitude;
		
			}
		}
	
	public void LogicEventHandler(CustomEvent logicEvent) {

		// Events with any other Type value are ignored.
		switch ((string)logicEvent["Type"]) {
			case "Notification":
			HandleNotification(logicEvent); break;
			case "Action":
			HandleAction(logicEvent);
			break;
		}
	}

	private void HandleAction(CustomEvent logicEvent){
		
		// Only the "Exit" action is acted on; it awards the chunk score.
		switch ((string)logicEvent["Action"])
		{
		case "Exit":
			HandleScoreFromChunk();break;
		}
			
	}
	
	/* Called from other scripts to increment the score */
	public void IncrementScoreFromObstacle(int scoreToAdd){
		// Example: 10 points with multiplier 3 and doScoreMultiplier set add 30.
		if(doScoreMultiplier){
			scoreToAdd *= multiplier;
		}
		Score += scoreToAdd;
		
	}
	
	/* Called from other scripts to increment the fireball coins */
	public void IncrementCoinsFromFireball(int coinsToAdd){
		
		// The coins are added to Score here. The "AddCoins" broadcast goes out on "Score", a
		// channel this object listens to, so the amount also reaches HandleAddCoins.
		Score += coinsToAdd;
		
		NotificationEvent ev = new NotificationEvent("AddCoins");
		ev["AddCoins"] = coinsToAdd;
		
		CustomEventStream.Instance.Broadcast(ev, "Score");		
	}
	
	protected virtual void RaiseLogicCustomEvent(CustomEvent info, string Channel = "Score") {
		CustomEventStream.Instance.Broadcast(info, Channel);
	}
	
	protected virtual void AsyncRaiseLogicEvent(CustomEvent info, string channel = "Score")
	{
		// StartCoroutine cannot run on a disabled or inactive object, so in that case the event is
		// dropped instead of queued.
		if (enabled && gameObject.activeInHierarchy)
			StartCoroutine(AsyncRaiseLogicEventEnum(info, channel));
	}
	
	private IEnumerator AsyncRaiseLogicEventEnum(CustomEvent info, string channel = "Score")
	{
		// Waits one frame so listeners get the event after the current event dispatch has
		// finished.
		yield return null;
			CustomEventStream.Instance.Broadcast(info, channel);
	}
	
	private void HandleNotification(CustomEvent logicEvent) {

		switch ((string)logicEvent["Notification"])
		{	
			case "SetScore":	
				HandleSetScore(logicEvent);	
			break;
			case "AddScore":	
				HandleAddScore(logicEvent);
			break;
			case "SubScore":	
				HandleSubtractScore(logicEvent);
			break;
			case "ScoreFinished": 	
				HandleScoreFinished(logicEvent);	
			break;
			case "SetCoins":	
				HandleSetCoins(logicEvent);
			break;
			case "AddCoins":	
				HandleAddCoins(logicEvent);
			break;
			case "SubCoins":	
				HandleSubtractCoins(logicEvent);
			break;
			case "Continue":
				HandleContinue(logicEvent);
			break;
			// Both notifications share HandleAddJewel, which reads the amount under the key named
			// by the notification itself.
			case "AddFireball":
			case "AddJewel":
				HandleAddJewel(logicEvent);
			break;
			case "EnemyDefeated":
				HandleEnemyDefeated(logicEvent);
			break;
		}
	}

	private void HandleEnemyDefeated(CustomEvent ce)
	{
		EnemiesDefeated++;
	}
	
	/* Called whenever the chunks ExitTrigger is entered */
	private void HandleScoreFromChunk(){

		// Only awards score when the scoring method is "Chunks". Each event is sent one frame
		// later: AddScore returns to HandleAddScore and is multiplied there, while Display and
		// SetScore are marked for the "Bonus" channel with the raw chunk score.
		if(Baselamper.ScoreMethod == "Chunks"){
			
			// Add score from Chunks
			NotificationEvent ev = new NotificationEvent("AddScore");
			
			ev["AddScore"] = ScoreGivenByChunks;
			ev["Channel"] = "Score";
			
			AsyncRaiseLogicEvent(ev,"Score");
			
			
			// Display the score
			ev = new NotificationEvent("Display");

			ev["Channel"] = "Bonus";
			ev["Score"] = ScoreGivenByChunks;

			AsyncRaiseLogicEvent(ev,"Score");	
			
			ev = new NotificationEvent("SetScore");

			ev["SetScore"] = ScoreGivenByChunks;
			ev["Channel"] = "Bonus";

			AsyncRaiseLogicEvent(ev,"Score");	
			
		}
	
	}
	
	/* Called when the score is finished */
	private void HandleScoreFinished(CustomEvent logicEvent){
        if(Top == 1)
        {
            GetComponent<AudioSource>().PlayOneShot(TopSpotSound);

        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(FinishSound);
        }
		
		// EmitNewCoins clears NewCoins right after queuing it, so each finished score shows its
		// coins only once.
		EmitNewCoins();
		
		EmitNewJewels();
		
		EmitContinueCost();
	}
	
	/* Checks if player has enough coins to continue */
	private void HandleContinue(CustomEvent logicEvent){
		
		int cost = (int)logicEvent["Continue"];
		
		Baselamper lamper = GameObject.FindGameObjectWithTag("Player").GetComponent<Baselamper>();
		
		// Gets a reference to the lamper by looking up the camera's parent for the target it has
		if(lamper == null){
			// Used when the Player-tagged object has no Baselamper; the camera's Target is used
			// instead.
			GameObject go = this.GetComponentInParent<AbstractCamera>().Target;
			lamper = go.GetComponent<Baselamper>();
		}
		
		// Everything below happens only if the coins could be taken; without enough coins nothing
		// changes. On success the cost is reported, NewCoins is cleared, the lamper is revived and
		// "Continued" is sent on "LevelSwitch".
		if( PlayerData.SubtractFromCoinCount(cost, true) ){
		
			ReportContinueCost(cost);
		
			NewCoins = 0;
		
			lamper.Revive();
			
			RaiseContinued();
		}
		
	}
	
	private void RaiseContinued()
	{
		CustomEvent info = new NotificationEvent("Continued");
		
		CustomEventStream.Instance.Broadcast(info, "LevelSwitch");
	}
	
	private void ReportContinueCost(int cost)
	{
        AM.AnalysisEvent ev = new AM.AnalysisEvent("CoinSpentToRestart");
        ev.Value = cost;
		
        AM.AnalysisManager.ReportDesign(ev);
    }
	
	private void HandleSetScore(CustomEvent logicEvent){
		
	}
	
	private void HandleSubtractScore(CustomEvent logicEvent){
		
		// The multiplier is not applied here, and there is no lower bound, so Score can go below
		// zero.
		Score -= (int) logicEvent["SubScore"];
		
	}
	
	private void HandleAddScore(CustomEvent logicEvent){
		
		int scoreToAdd = (int) logicEvent["AddScore"];
		
		if(doScoreMultiplier){
			scoreToAdd *= multiplier;
		}
		
		Score += scoreToAdd;
	}
	
	/* Sets the multiplier for the score, between the Minimum and the Maximum, updates the GUI display */
	public void SetMultiplier(int value){
		// Out-of-range values are ignored and the old multiplier stays. Example with min 0 and max
		// 7: 8 does nothing, 0 is stored as 1 with blank text, and 4 shows "x 4". If the text
		// object is missing, the multiplier is forced to 1.
		if(value >= minMultiplier && value <= maxMultiplier){
			multiplier = value;
			
			if( GameObject.Find("MultiplierValueText") == null) {
				multiplier = 1;				
				return;
			}
				
			TextMesh multiplierText = GameObject.Find("MultiplierValueText").GetComponent<TextMesh>();
			
			multiplierText.text = "x " + multiplier;
			
			if(multiplier <= 1){
				multiplier = 1;
				multiplierText.text = string.Empty;
			}
			
		}
	}
	
	/* Increment the multiplier by the given value */
	public void IncrementMultiplier(int amount){
		// At maxMultiplier the sum is out of range, so this has no effect.
		SetMultiplier(multiplier + amount);
	}
	
	public void HandleAddScoreFromDistance(int score){
		
		if(doScoreMultiplier){
			score *= multiplier;
		}
		
		Score += score;
	}
	
	public void EmitScore(){
		
		NotificationEvent ev = new NotificationEvent("SetScore");

		ev["SetScore"] = Score;

		AsyncRaiseLogicEvent(ev,"Score");
	}
	
	public void EmitDeathScore(){
		
		NotificationEvent ev = new NotificationEvent("CountDeathScore");
		
		ev["Channel"] = DeathChannel;
		ev["CountDeathScore"] = Score;

		// Sent on "Logic", which this object also subscribes to.
		AsyncRaiseLogicEvent(ev,"Logic");
	}
	
	/// <summary>
	/// Static, so it keeps growing across deaths and keeps its value when the instance is replaced,
	/// for as long as the app runs; the death screen's "Sparks" figure includes every earlier
	/// death.
	/// </summary>
	private static int sessionCoins;
	
	/// <summary>
	/// Overwrites both totals, so NewCoins is treated as starting from this value.
	/// </summary>
	private void HandleSetCoins(CustomEvent logicEvent){
		
		int coins = (int) logicEvent["SetCoins"];
		
		Coins = coins;
		NewCoins = coins;
		
	}
	
	private void HandleSubtractCoins(CustomEvent logicEvent){
		
		int coins = (int) logicEvent["SubCoins"];
		
		Coins -= coins;
		NewCoins -= coins;
	}
	
	private void SendCoinCollectedData(int value){
		AnalysisEvent ev = new AnalysisEvent("coin_collected");
		ev.AddLayer("amount");
		ev.Value = value;
		amountAnalytic = value;

		AnalysisManager.ReportDesign(ev);
		
		ev = new AnalysisEvent("coin_collected");
		ev.AddLayer("chunk");
		// Needs LevelCreator.instance.CurrentChunk; the cast below throws if that chunk is not a
		// Chunk.
		ev.AddLayer(LevelCreator.instance.CurrentChunk.name);

		AnalysisManager.ReportDesign(ev);
		
		ev = new AnalysisEvent("coin_collected");
		ev.AddLayer("environment");
		ev.AddLayer( ((Chunk) LevelCreator.instance.CurrentChunk).Environment.name );
		
		AnalysisManager.ReportDesign(ev);
	}
	
	private void HandleAddCoins(CustomEvent logicEvent){
		
		int coins = (int) logicEvent["AddCoins"];
		
		// Coins use their own flag, separate from the score flag, but share the same multiplier.
		if(doCoinMultiplier){
			coins *= multiplier;
		}
		Coins += coins;
		NewCoins += coins;

			SendCoinCollectedData(coins);
		}
		
	private void HandleAddJewel(CustomEvent logicEvent){
		
		// Two-step lookup: for an "AddJewel" notification, the amount is stored under the key
		// "AddJewel".
		int jewelsValue = (int) logicEvent[(string) logicEvent["Notification"]];
		Jewels += jewelsValue;
		NewJewels += jewelsValue;
		
	}
	
	public int Jewels;

	
	/// <summary>
	/// Every factor is truncated to int. Example: distance 123.7 with a distance multiplier of 2.0
	/// gives 123 × 2 = 246, then sessionCoins and EnemiesDefeated times their own multipliers are
	/// added.
	/// </summary>
	private int ReturnScore(){
		int tScore = (int) DistanceTraveled * ((int)ScoreScreenDistance.scoreMultiplier);
		
		tScore += sessionCoins * ((int)ScoreScreenSparks.scoreMultiplier);
		
		tScore += EnemiesDefeated * ((int)ScoreScreenEnemies.scoreMultiplier);
		return tScore;
	}

	/* Called when the lamper dies */
	public void DisplayDeathScore() {
		

		NotificationEvent ev = new NotificationEvent("Display");

		ev["Channel"] = DeathChannel;
		
		// Display the score GUI 
		AsyncRaiseLogicEvent(ev,"Logic");
		
		ev = new NotificationEvent("EnableCursor");
		AsyncRaiseLogicEvent(ev,"Score");
		
		
		// Tell the score GUI to be filled with these scores
		ev = new NotificationEvent("FinalScores");

		// Add the new coins to the actual player bank
		PlayerData.AddToCoinCount(NewCoins);
		sessionCoins += NewCoins;
		
		ev["Distance"] = DistanceTraveled;
		
		ev["Sparks"] = sessionCoins;
		 
	    ev["Enemies"] = EnemiesDefeated;

		// Sent one frame later on the "DeathScore" channel.
		AsyncRaiseLogicEvent(ev,"DeathScore");

		AnalysisEvent analyticsEvent = new AnalysisEvent("score_posted");
		analyticsEvent.AddLayer("total_score");
		analyticsEvent.Value = ReturnScore();
		AnalysisManager.ReportDesign(analyticsEvent);


		analyticsEvent = new AnalysisEvent("score_posted");
		analyticsEvent.AddLayer("flight_session_duration");
		// Chained assignments also keep each reported value in a static for ReportBestScore.
		analyticsEvent.Value = prevTimeSinceLoad = Time.timeSinceLevelLoad;
		AnalysisManager.ReportDesign(analyticsEvent);

		analyticsEvent = new AnalysisEvent("score_posted");
		analyticsEvent.AddLayer("distance_score");
		analyticsEvent.Value = prevDistanceTraveled = (float) DistanceTraveled * ScoreScreenDistance.scoreMultiplier;
		AnalysisManager.ReportDesign(analyticsEvent);

        newCoinsAnalytic = sessionCoins;

		analyticsEvent = new AnalysisEvent("score_posted");
		analyticsEvent.AddLayer("coin_score");
        analyticsEvent.Value = prevSessionCoins = sessionCoins * ScoreScreenSparks.scoreMultiplier;
		AnalysisManager.ReportDesign(analyticsEvent);

		analyticsEvent = new AnalysisEvent("score_posted");
		analyticsEvent.AddLayer("enemy_score");
		analyticsEvent.Value = EnemiesDefeated * ScoreScreenEnemies.scoreMultiplier;
		AnalysisManager.ReportDesign(analyticsEvent);



		AnalysisEvent analyticsStat = new AnalysisEvent("flight_session_death");
		analyticsStat.AddLayer("current_bank");
		analyticsStat.Value = prevBank = PlayerData.GetCoinCount();
		AnalysisManager.ReportDesign(analyticsStat);

		analyticsStat = new AnalysisEvent("flight_session_death");
		analyticsStat.AddLayer("new_coins");
		// Still holds the value from before the reset at the end of this method.
		analyticsStat.Value = NewCoins;
		AnalysisManager.ReportDesign(analyticsStat);

		analyticsStat = new AnalysisEvent("flight_session_death");
		analyticsStat.AddLayer("enemies_killed");
		analyticsStat.Value = prevEnemyDefeat = EnemiesDefeated;
		AnalysisManager.ReportDesign(analyticsStat);

        prevEnemyScore = EnemiesDefeated * ScoreScreenEnemies.scoreMultiplier;

		// Cleared after banking so the same coins are not added to the bank again on a later
		// death.
		NewCoins = 0;

		}

	/// <summary>
	/// Reuses the statics from the most recent DisplayDeathScore, so call it after a death; before
	/// any death those values are 0.
	/// </summary>
	public static void ReportBestScore(int finalScore)
	{
		AnalysisEvent analyticsEvent = new AnalysisEvent("best_score_posted");
		analyticsEvent.AddLayer("total_score");
        totalScore = finalScore;
		analyticsEvent.Value = finalScore;
		AnalysisManager.ReportDesign(analyticsEvent);


		analyticsEvent = new AnalysisEvent("best_score_posted");
		analyticsEvent.AddLayer("flight_session_duration");
		analyticsEvent.Value = prevTimeSinceLoad;
		AnalysisManager.ReportDesign(analyticsEvent);

		analyticsEvent = new AnalysisEvent("best_score_posted");
		analyticsEvent.AddLayer("distance_score");
		analyticsEvent.Value = prevDistanceTraveled;
		AnalysisManager.ReportDesign(analyticsEvent);
	
		analyticsEvent = new AnalysisEvent("best_score_posted");
        analyticsEvent.AddLayer("new_coins");
        analyticsEvent.Value = newCoinsAnalytic;
		AnalysisManager.ReportDesign(analyticsEvent);

		analyticsEvent = new AnalysisEvent("best_score_posted");
		analyticsEvent.AddLayer("current_bank");
		analyticsEvent.Value = prevBank;
		AnalysisManager.ReportDesign(analyticsEvent);

		analyticsEvent = new AnalysisEvent("best_score_posted");
		analyticsEvent.AddLayer("coin_score");
		analyticsEvent.Value = prevSessionCoins;
		AnalysisManager.ReportDesign(analyticsEvent);

		analyticsEvent = new AnalysisEvent("best_score_posted");
		analyticsEvent.AddLayer("enemies_killed");
		analyticsEvent.Value = prevEnemyDefeat;
		AnalysisManager.ReportDesign(analyticsEvent);

		analyticsEvent = new AnalysisEvent("best_score_posted");
		analyticsEvent.AddLayer("enemy_score");
		analyticsEvent.Value = prevEnemyScore;
		AnalysisManager.ReportDesign(analyticsEvent);
	}

	public void EmitNewCoins(){
		
		NotificationEvent ev = new NotificationEvent("UpdateGUICoins");
		ev["UpdateGUICoins"] = NewCoins;
		
		AsyncRaiseLogicEvent(ev,"Score");
		
		// Reset after the value is stored in the queued event, so the delayed broadcast still
		// carries the old count.
		NewCoins = 0;
	}
	
	public void EmitNewJewels(){
		
		NotificationEvent ev = new NotificationEvent("UpdateGUIJewels");
		ev["UpdateGUIJewels"] = NewJewels;
		
		AsyncRaiseLogicEvent(ev,"Logic");
		
		NewJewels = 0;
	}
	
	public void EmitContinueCost(){
		
		NotificationEvent ev = new NotificationEvent("ContinueCost");
		// The price grows with each death. Example: after 2 deaths with ContinueCost 1, a continue
		// costs 2.
		ev["ContinueCost"] = DeathCount * ContinueCost;
		
		AsyncRaiseLogicEvent(ev,"Score");
		
	}
	
}
