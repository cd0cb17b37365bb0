using System;
using System.Collections;
using System.Collections.Generic;
using AM;
using UnityEngine;

using U = UnityEngine;

/// <summary>
/// This class handles the player generic behaviour: collectables, obstacles, safe zones, boosts,
/// death and revival. It uses an <see cref="AbstractCamera"/> reference found on the camera holder.
/// 
/// Extend this class in order to create new behaviours.
/// </summary>
public abstract class Baselamper : ILamper
{
    [Serializable]
    public class ScoreTrackingOptions
    {
        public bool ByCollectables;
        public bool ByDistanceTravelled;
        public bool ByChunksCompleted;
    }

	public ScoreTrackingOptions ScoreSelectionMechanic;
    
    public int id;

    public float distanceTraveled;

	protected Vector3 prevForward;

    public LamperLifeHandler lifeHandler;

    public AnimateShardText obstacleShards;
    public TextMesh shardTextFromObstacle;
    private Animator animator;

    private float obstacleGraceTimeRemaining;

    /// <summary>
    /// Whether obstacles hit during rainbow mode are destroyed instead of ending the rainbow.
    /// </summary>
    public bool DoBoostThroughEnemiesInRainbow;

    /// <summary>
    /// The armour icon channel.
    /// </summary>
    public int ArmourIconChannel = 3;
    /// <summary>
    /// The length of the queue.
    /// </summary>
    public int queueLength = 10;
    /// <summary>
    /// The rainbow kill deactivate duration.
    /// </summary>
    public float rainbowKillDeactivateDuration = .3f;
    /// <summary>
    /// The obstacle grace time.
    /// </summary>
    public float ObstacleGraceTime = .3f;

    /// <summary>
    /// The lamper transform.
    /// </summary>
    Transform lamperTransform;
    /// <summary>
    /// Gets the lamper transform.
    /// </summary>
    /// <value>The lamper transform.</value>
    public Transform LamperTransform {
        get {
            if (lamperTransform == null)
                lamperTransform = transform;
            return lamperTransform;
        }
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static Baselamper Instance {
        get { return instance; }
        private set { instance = value; }
    }

    /// <summary>
    /// The instance.
    /// </summary>
    private static Baselamper instance;

    /// <summary>
    /// The safe zone count.
    /// </summary>
    public int SafeZoneCount;

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="Baselamper"/> is in safe zone.
    /// </summary>
    /// <value><c>true</c> if in safe zone; otherwise, <c>false</c>.</value>
    bool InSafeZone {
        // Safe zones are counted rather than flagged, so overlapping zones stay safe until the
        // last one is exited; the count can go negative if an exit fires without a matching enter.
        get { return SafeZoneCount > 0; }
        set { SafeZoneCount += value ? 1 : -1; }
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {
        powerUps = new Queue<AbstractCollectable>();
        instance = this;
    }

    /// <summary>
    /// A list of colliders to check against when dealing with Walls
    /// </summary>
    ColliderScript[] childColliderScripts;

    /// <summary>
    /// The power ups.
    /// </summary>
    private Queue<AbstractCollectable> powerUps;

    /// <summary>
    /// The time between buttons.
    /// </summary>
    float timeBetweenButtons = 0;

    /// <summary>
    /// A reference to the CameraHolder GameObject
    /// </summary>
    public GameObject CameraHolder;

    /// <summary>
    /// The camera.
    /// </summary>
    private AbstractCamera camera;

    /// <summary>
    /// Gets the camera.
    /// </summary>
    /// <value>The camera.</value>
    protected AbstractCamera Camera {
        get {
            if (camera == null) {
                camera = CameraHolder.GetComponent<AbstractCamera>();
            }
            return camera;
        }
    }

    /// <summary>
    /// The combo value.
    /// </summary>
    float comboValue;

    /// <summary>
    /// Gets the combo value.
    /// </summary>
    /// <value>The combo value.</value>
    public float ComboValue {
        get { return comboValue; }
    }

    /// <summary>
    /// The combo time.
    /// </summary>
    float comboTime;
    /// <summary>
    /// How long a combo lasts.
    /// </summary>
    private float comboDuration = 1f;

    /// <summary>
    /// Adds to combo.
    /// </summary>
    /// <param name="value">Value.</param>
    public void AddToCombo(int value = 1)
    {
        // Each pickup adds to the running combo and resets the window to the full duration.
        comboValue += value;
        comboTime = comboDuration;
        // Only one counter coroutine runs at a time; later pickups only extend comboTime.
        if (!inCombo) {
            StartCoroutine(ComboCounter());
        }
    }
    /// <summary>
    /// The in combo.
    /// </summary>
    bool inCombo; ///< Am I counting a combo already?

    /// <summary>
    /// Combos the counter.
    /// </summary>
    /// <returns>The counter.</returns>
    private IEnumerator ComboCounter()
    {
        inCombo = true;
        while (comboTime > 0) {
            comboTime -= Time.deltaTime;
            yield return null;
        }
        comboValue = 0;
        inCombo = false;
    }

    /// <summary>
    /// The multiplier collectable.
    /// </summary>
    [HideInInspector]
    public float multiplierCollectable = 1f; ///< The multipliers are used for ScoreFinal communications, in case there's a boost in play
    /// <summary>
    /// The multiplier distance.
    /// </summary>
    public const float multiplierDistance = 2f;
    /// <summary>
    /// The distance multiplier.
    /// </summary>
    const float DistanceMultiplier = 2f; ///< The fixed distance multiplier for unit distance traveled

    /// <summary>
    /// The single collectable bonus.
    /// </summary>
    public const float bonusSingleCollectable = .01f;  ///< Bonus to give for each collectable on floor (for .01, 523 means 5.23, similar to ScoreTag) (for Bonus score communications)
    /// <summary>
    /// The combo collectable bonus.
    /// </summary>
    public const float bonusComboCollectable = .05f; ///< Bonus to give for each collectable on a row without missing any (for Bonus score communications)

    /// <summary>
    /// The collected collectables.
    /// </summary>
    int CollectedCollectables;

    /// <summary>
    /// The lamper magnet.
    /// </summary>
    GameObject lamperMagnet;
    /// <summary>
    /// The lamper rainbow.
    /// </summary>
    GameObject lamperRainbow;
    /// <summary>
    /// The lamper fireball.
    /// </summary>
    GameObject lamperFireball;

    /// <summary>
    /// The number of armor.
    /// </summary>
    int numberOfArmor;

    /// <summary>
    /// The straight boost.
    /// </summary>
    protected float straightBoost;

    /// <summary>
    /// The is on fire.
    /// </summary>
    bool isOnFire = false;
    /// <summary>
    /// The is fabulous.
    /// </summary>
    bool isFabulous;
    /// <summary>
    /// The is magnetic.
    /// </summary>
    bool isMagnetic;
    /// <summary>
    /// The is protected.
    /// </summary>
    bool isProtected;

    /// <summary>
    /// The is alive.
    /// </summary>
    public static bool isAlive = true;

    /// <summary>
    /// The duration remaining.
    /// </summary>
    private float durationRemaining;

    /// <summary>
    /// The invincibility duration on continue.
    /// </summary>
    public float InvincibilityDurationOnContinue = 2f;

	/// <summary>
	/// Gets or sets the straight boost.
	/// </summary>
	/// <value>The straight boost.</value>
    public float StraightBoost {
        get {
            return straightBoost;
        }
        set {
            straightBoost = value;
        }
    }

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Baselamper"/> is on fire.
	/// </summary>
	/// <value><c>true</c> if on fire; otherwise, <c>false</c>.</value>
    public bool OnFire {
        get {
            return isOnFire;
        }
        set {
			isOnFire = value;
			lamperFireball.SetActive(value);
        }
    }

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Baselamper"/> is fabulous.
	/// </summary>
	/// <value><c>true</c> if fabulous; otherwise, <c>false</c>.</value>
    public bool Fabulous {
        get {
            return isFabulous;
        }
        set {
			isFabulous = value;
			lamperRainbow.SetActive(value);
        }
    }

    public bool IsInvincible {
        get { return isOnFire || isFabulous; }
    }

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Baselamper"/> is magnetic.
	/// </summary>
	/// <value><c>true</c> if magnetic; otherwise, <c>false</c>.</value>
    public bool Magnetic {
        get {
            return isMagnetic;
        }
        set {
			isMagnetic = value;
			lamperMagnet.SetActive(value);
        }
    }

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Baselamper"/> is protected.
	/// </summary>
	/// <value><c>true</c> if protected; otherwise, <c>false</c>.</value>
    public bool Protected {
        get { 
			return isProtected; 
        }
        // Armour stacks: each true adds one layer, and each false removes one only once
        // durationRemaining is zero or below.
        set { 
            if (value) {
                numberOfArmor++;
                isProtected = value;
                lamperFireball.SetActive(true);
            }
            else if (durationRemaining <= 0f) {
                NotificationEvent ne = new NotificationEvent("Hide");
                ne["Channel"] = ArmourIconChannel;
                AsyncRaiseLogicEvent(ne, "Logic");
                numberOfArmor--;
                // Clamped at zero so extra false sets cannot leave negative armour. Losing the
                // last layer gives half a second of invincibility without sound, so the same hit
                // cannot kill straight away.
                if (numberOfArmor <= 0) {
                    numberOfArmor = 0;
                    isProtected = false;
                    lamperFireball.SetActive(false);
                    ApplyInvincibility(.5f ,null,false);
				}
			}
        }
    }
            
    /// <summary>
    /// The protection time.
    /// </summary>
    public float protectionTime = 1f;

	/// <summary>
	/// Gets the score final.
	/// </summary>
	/// <value>The score final.</value>
	public float ScoreFinal { get { return ScoreDistance * multiplierCollectable; } }

	/// <summary>
	/// Gets the score distance.
	/// </summary>
	/// <value>The score distance.</value>
	public float ScoreDistance { get { return distanceTraveled * DistanceMultiplier; } }

    /// <summary>
    /// The status.
    /// </summary>
    BoostStatus status;

	private float BoostOutlineTime = .5f;

    private int arbitraryScoreMultiplier = 4;

    /// <summary>
    /// The score method.
    /// </summary>
    public static string ScoreMethod;

    /// <summary>
    /// The lscore.
    /// </summary>
    public static LamperScoreTracker lscore;

	/// <summary>
	/// The start time.
	/// </summary>
    private float startTime;

	/// <summary>
	/// Raises the start event.
	/// </summary>
    void Start() {
        // Init is virtual so subclasses can extend setup; it runs once, from Start.
        Init();
    }

	/// <summary>
	/// Inits the lamper.
	/// </summary>
    protected virtual void Init() {
        lscore = GetComponent<LamperScoreTracker>();
		ScoreMethod = DetermineScoringMethod();
        lifeHandler = GetComponent<LamperLifeHandler>();
        obstacleShards = GetComponentInChildren<AnimateShardText>();
        animator = GetComponent<Animator>();
        // Needs an AnimateShardText child with a TextMesh below it, or setup fails here.
        shardTextFromObstacle = obstacleShards.gameObject.GetComponentInChildren<TextMesh>();
        startTime = Time.timeSinceLevelLoad;
        lamperFireball = ChildcareHelper.ReturnFirstTaggedChildren(gameObject, "Shield");
        lamperMagnet = ChildcareHelper.ReturnFirstTaggedChildren(gameObject, "Magnet");
        // The fireball object is looked up by the "Shield" tag and the rainbow object by the
        // "Armor" tag; Protected shows the fireball object as its armour visual.
        lamperRainbow = ChildcareHelper.ReturnFirstTaggedChildren(gameObject, "Armor");
        
        animator.SetTrigger("fly");
        CollectedCollectables = 0;
        
        lamperSounds = new Dictionary<string, AudioClip>();
        // If two items share a cause, the later one replaces the earlier one.
        for (int i = 0, max = items.Length; i < max; i++)
        {
            lamperSounds[items[i].cause] = items[i].sound;
        }
		// Needs CameraHolder to be set and to carry an AbstractCamera.
		prevForward = Camera.transform.forward;
        manualBoost = GetComponent<ManualBoost>();
        boostSystem = GetComponent<BoostSystem>();
    }

	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="c">C.</param>
	void OnTriggerEnter(Collider c) {
        HandleHitTransform(c.transform);
	}

	void OnTriggerExit(Collider c) {
		HandleExitTransform (c.transform);
	}

	/// <summary>
	/// Dies with specific death key.
	/// </summary>
	/// <param name="deathKey">Death key.</param>
    public virtual void Die(string deathKey)
	{
        // The isAlive check makes repeated death calls after the first do nothing.
        if (isAlive) {
            // Both Die overloads do the same steps, but this one zeroes currentLife before raising
            // the death event, so listeners and the health analytic see 0.
            lscore.DeathProcedure(id);
			animator.SetTrigger("death");
            isAlive = false;
            lifeHandler.currentLife = 0f;
            RaiseDeathEvent(deathKey);
            SendMessage("LamperMovementSetAlive", false);
        }
    }

	/// <summary>
	/// Dies at the specified hitTransform.
	/// </summary>
	/// <param name="hitTransform">Hit transform.</param>
	public virtual void Die(Transform hitTransform = null)
	{
        // This overload zeroes life only after the death event, so ReportDeath records the health
        // the player had just before dying.
        if (isAlive) {
            lscore.DeathProcedure(id);
			animator.SetTrigger("death");
            isAlive = false;
            RaiseDeathEvent(hitTransform);
            SendMessage("LamperMovementSetAlive", false);
            lifeHandler.currentLife = 0f;
        }
    }

	/// <summary>
	/// Determines the scoring method.
	/// </summary>
	/// <returns>The scoring method.</returns>
	string DetermineScoringMethod()
	{
		// When several flags are set, chunks win over distance and distance wins over
		// collectables; with none set the method is null.
		if (ScoreSelectionMechanic.ByChunksCompleted)
		{
			return "Chunks";
		}
		else if (ScoreSelectionMechanic.ByDistanceTravelled)
		{
			return "Distance";
		}
		else if (ScoreSelectionMechanic.ByCollectables)
			return "Coins";

		return null;
	}

	/// <summary>
	/// Raises the death event event.
	/// </summary>
	/// <param name="hitTransform">Hit transform.</param>
	void RaiseDeathEvent(Transform hitTransform = null)
    {
        NotificationEvent ne = new NotificationEvent("Death");
        // Analytics are only reported when a cause transform is given; Die(null), used by the
        // out-of-chunk check, broadcasts the event without reporting analytics.
        if (hitTransform != null)
        {
            ne["isTransform"] = true;
            ne["CauseOfDeath"] = hitTransform;
            ReportDeath(hitTransform.name);
        }
        CustomEventStream.Instance.Broadcast(ne, "Logic");
    }

	/// <summary>
	/// Raises the death event.
	/// </summary>
	/// <param name="textKey">Text key.</param>
	void RaiseDeathEvent(string textKey = "")
    {
        ReportDeath(textKey);
        NotificationEvent ne = new NotificationEvent("Death");
        ne["isTransform"] = false;
        ne["CauseOfDeath"] = textKey;
        CustomEventStream.Instance.Broadcast(ne, "Logic");
    }

    /// <summary>
    /// Reports the death.
    /// </summary>
    /// <param name="textKey">Text key.</param>
    void ReportDeath(string textKey = "")
    {
        // Each analytics dimension is sent as its own event under the same name, one layer or
        // value per event.
        AM.AnalysisEvent ae = new AM.AnalysisEvent("flight_session_death");
        ae.AddLayer("current_character");

        if (PersistantData.ContainsKey("Character"))
        {
            ae.AddLayer(PersistantData.Get<string>("Character"));
        }
        else
        {
            ae.AddLayer(this.name);
        }
        AM.AnalysisManager.ReportDesign(ae);
        

        ae = new AM.AnalysisEvent("flight_session_death");
        ae.AddLayer("flight_session_duration");
        ae.Value = Time.timeSinceLevelLoad;
        AM.AnalysisManager.ReportDesign(ae);

        ae = new AM.AnalysisEvent("flight_session_death");
        ae.AddLayer("chunk");
        // Needs LevelCreator.instance and a current chunk; the environment and difficulty steps
        // below also need that chunk to be a Chunk.
        ae.AddLayer(LevelCreator.instance.CurrentChunk.name);
        AM.AnalysisManager.ReportDesign(ae);

        ae = new AM.AnalysisEvent("flight_session_death");
        ae.AddLayer("environment");
        var ch = LevelCreator.instance.CurrentChunk as Chunk;
        ae.AddLayer(ch.Environment.name);
        AM.AnalysisManager.ReportDesign(ae);
        
        ae = new AM.AnalysisEvent("flight_session_death");
        ae.AddLayer("death_type");
        ae.AddLayer(textKey);
        AM.AnalysisManager.ReportDesign(ae);

        ae = new AM.AnalysisEvent("flight_session_death");
        ae.AddLayer("current_difficulty");
        ae.Value = ch.CurrentDifficulty;
        AM.AnalysisManager.ReportDesign(ae);

        ae = new AM.AnalysisEvent("flight_session_death");
        ae.AddLayer("current_health");
        var lamper = GetComponent<LamperLifeHandler>();
        ae.Value = lamper.currentLife;
        currentHealthAnalytic = lamper.currentLife;
        AM.AnalysisManager.ReportDesign(ae);
        
        ae = new AM.AnalysisEvent("flight_session_death");
        ae.AddLayer("current_bank");
		ae.Value = PlayerData.GetCoinCount();
        AM.AnalysisManager.ReportDesign(ae);
        
        // distanceTraveled is only updated here, at death, so ScoreDistance and ScoreFinal are
        // stale until the first death.
        distanceTraveled = (float)lscore.DistanceTraveled;
        ae = new AM.AnalysisEvent("flight_session_death");
        ae.AddLayer("distance_traveled");
        ae.Value = distanceTraveled;
        AM.AnalysisManager.ReportDesign(ae);
    }

    /// <summary>
    /// Raises the revived event.
    /// </summary>
    void RaiseRevivedEvent() {
        NotificationEvent ne = new NotificationEvent("Revived");
        CustomEventStream.Instance.Broadcast(ne, "Logic");
    }

	/// <summary>
	/// Revive this instance.
	/// </summary>
	public virtual void Revive() {
		isAlive = true;
        SendMessage("LamperMovementSetAlive", true);
        // Revival restores a fixed health amount, not the health the player had before dying.
        lifeHandler.currentLife = lifeHandler.HealthOnRevive;
		animator.SetTrigger("fly");
        RaiseRevivedEvent();
		startTime = Time.timeSinceLevelLoad;
        // The callback hides the invincibility icon when the protection period ends.
        ApplyInvincibility(InvincibilityDurationOnContinue, delegate {
            NotificationEvent ne = new NotificationEvent("Hide");
            ne["Channel"] = InvincibilityDisplayID;
            CustomEventStream.Instance.Broadcast(ne, "Logic");
        });
	}

    public delegate void Callback();
    private const string InvincibilityDisplayID = "Invincibility";


    public void ApplyInvincibility(float duration = 2, Callback InvincibilityEndCallback = null, bool playSFX = true) {
        StartCoroutine(Invincibility(this, duration, InvincibilityEndCallback, playSFX));
    }

    /// <summary>
    /// Invincibility is carried out as fireball mode for the given duration; playSFX is not used
    /// here.
    /// </summary>
    private IEnumerator Invincibility(Baselamper baseLamper, float duration, Callback InvincibilityEndCallback, bool playSFX = true) {
        // Waits for the whole fireball mode to finish before the end callback runs.
        yield return StartCoroutine(boostSystem.FireballMode(duration));
        if (InvincibilityEndCallback != null) {
            InvincibilityEndCallback();
        }
        yield return null;
    }

    /// <summary>
    /// Handles the hit.
    /// </summary>
    /// <param name="hits">Hits.</param>
    protected virtual void HandleHit(RaycastHit[] hits) {
        for (int i = 0, max = hits.Length; i < max; i++) {
            Transform hitTransform = hits[i].transform;
            HandleHitTransform(hitTransform);
        }
    }

	/// <summary>
	/// Handles the exit transform.
	/// </summary>
	/// <param name="hitTransform">Hit transform.</param>
	protected virtual void HandleExitTransform(Transform hitTransform)
	{
		HandleSafeZoneExit (hitTransform);
	}

    /// <summary>
    /// Collideds the with unlock.
    /// </summary>
    /// <param name="name">Name.</param>
    private void CollidedWithUnlock(string name) {
        NotificationEvent ne = new NotificationEvent("RevealLamper");
        ne["RevealLamper"] = name;
        CustomEventStream.Instance.Broadcast(ne, "RevealLamper");
    }

    /// <summary>
    /// Handles the unlocked lamper.
    /// </summary>
    /// <returns><c>true</c>, if unlocked lamper was handled, <c>false</c> otherwise.</returns>
    /// <param name="hitTransform">Hit transform.</param>
    private bool HandleUnlockedLamper(Transform hitTransform) {
        if (hitTransform.tag == "CharacterSlot") {
            CollidedWithUnlock(hitTransform.name);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles the hit transform.
    /// </summary>
    /// <param name="hitTransform">Hit transform.</param>
    protected virtual void HandleHitTransform(Transform hitTransform) {
        // Evaluation stops at the first handler that returns true, so a collectable is never also
        // treated as a safe zone. Obstacles are not handled on this path.
        var isHandled =
            HandleCollectable(hitTransform) ||
            HandleUnlockedLamper(hitTransform) ||
            HandleSafeZone(hitTransform);
    }

	/// <summary>
	/// Handles the safe zone exit.
	/// </summary>
	/// <returns><c>true</c>, if safe zone exit was handled, <c>false</c> otherwise.</returns>
	/// <param name="hitTransform">Hit transform.</param>
	protected virtual bool HandleSafeZoneExit(Transform hitTransform)
	{
        bool isHandled = hitTransform.tag == "SafeZone";
		if (isHandled)
			InSafeZone = false;
		return isHandled;
	}

	/// <summary>
	/// Handles the safe zone.
	/// </summary>
	/// <returns><c>true</c>, if safe zone was handled, <c>false</c> otherwise.</returns>
	/// <param name="hitTransform">Hit transform.</param>
	protected virtual bool HandleSafeZone(Transform hitTransform)
	{
        bool isHandled = hitTransform.tag == "SafeZone";
        if (isHandled)
			InSafeZone = true;
		return isHandled;
	}

	/// <summary>
	/// Handles the collectable.
	/// </summary>
	/// <returns><c>true</c>, if collectable was handled, <c>false</c> otherwise.</returns>
	/// <param name="hitTransform">Hit transform.</param>
	protected virtual bool HandleCollectable(Transform hitTransform)
	{
		AbstractCollectable collectable = hitTransform.GetComponent<AbstractCollectable>();
		if (collectable != null)
		{
            // With ||, this is false only when both IsBallin and IsFabulous are set, so the
            // outline triggers unless both modes are active.
            if (!(BoostSystem.IsBallin) || !(BoostSystem.IsFabulous))  {
                status = Baselamper.BoostStatus.Triggered;
            }
            collectable.Collect(this, true);
			CollectedCollectables++;
			return true;
		}
		else
			return false;
	}

    /// <summary>
    /// Triggers the boost outline.
    /// </summary>
    /// <returns>The boost outline.</returns>
    private IEnumerator TriggerBoostOutline() {
        var ne = new NotificationEvent("Boosting");
        AsyncRaiseLogicEvent(ne, "Logic");
        while (BoostOutlineTime > 0) {
            BoostOutlineTime -= Time.deltaTime;
            yield return null;
        }
        if (!(BoostSystem.IsBallin) || !(BoostSystem.IsFabulous)) {
            ne = new NotificationEvent("Destroy");
            ne["Destroy"] = "boostLines__PSYS";
            AsyncRaiseLogicEvent(ne, "DestroyListener");
        }
        BoostOutlineTime = .5f;
        yield return null;
    }

    /// <summary>
    /// Sends the fire ball start analytics.
    /// </summary>
    /// <param name="obstacle">Obstacle.</param>
    private void SendFireBallStartAnalytics(Obstacle obstacle)
    {
        var ae = new AM.AnalysisEvent("fire_ball_mode_start");
        ae.AddLayer("chunk");
        ae.AddLayer(LevelCreator.instance.CurrentChunk.name);
        AM.AnalysisManager.ReportDesign(ae);
        ae = new AM.AnalysisEvent("fire_ball_mode_start");
        ae.AddLayer("environment");
        ae.AddLayer((LevelCreator.instance.CurrentChunk as Chunk).Environment.name);
        AM.AnalysisManager.ReportDesign(ae);
        ae = new AM.AnalysisEvent("fire_ball_mode_start");
        ae.AddLayer("enemey_type");
        ae.AddLayer(obstacle.DictionaryOverrideKey);
        AM.AnalysisManager.ReportDesign(ae);
    }

	/// <summary>
	/// Handles the obstacle.
	/// </summary>
	/// <returns><c>true</c>, if obstacle was handled, <c>false</c> otherwise.</returns>
	/// <param name="hitTransform">Hit transform.</param>
	public virtual bool HandleObstacle(Transform hitTransform)
	{
        //returning true blocks scoring, so damn those safezones
        if (InSafeZone)
            return false;
        AnalysisEvent ae;
        Obstacle o = hitTransform.GetComponentInParent<Obstacle>();
        if (o == null)
            return false;
        // Armour absorbs the hit whatever the grace timer says; the setter may leave the armour in
        // place if durationRemaining is positive.
        if (Protected) {
            Protected = false;
            return false;
        }

        // Hits are handled at most once per grace period. The timer counts down in Update, so
        // before the first hit it starts at 0 and goes negative within a frame.
        if (obstacleGraceTimeRemaining < 0) {
            obstacleGraceTimeRemaining = ObstacleGraceTime;
            ShrinkScript shrink = hitTransform.GetComponentInParent<ShrinkScript>();
            if (BoostSystem.IsFabulous) {
                if (DoBoostThroughEnemiesInRainbow) {
                    ae = new AnalysisEvent("enemy_destroyed");
                    ae.AddLayer("enemey_type");
                    ae.AddLayer(o.DictionaryOverrideKey);
                    AnalysisManager.ReportDesign(ae);
                    ae = new AnalysisEvent("enemy_destroyed");
                    ae.AddLayer("chunk");
                    ae.AddLayer(LevelCreator.instance.CurrentChunk.name);
                    AnalysisManager.ReportDesign(ae);
                    ae = new AnalysisEvent("enemy_destroyed");
                    ae.AddLayer("environment");
                    ae.AddLayer((LevelCreator.instance.CurrentChunk as Chunk).Environment.name);
                    AnalysisManager.ReportDesign(ae);
                    DefeatEnemy(shrink);
                } else {
                    // While in rainbow without boost-through, a spare boost coin is spent to kill
                    // the enemy by starting fireball mode. Either way, rainbow ends after
                    // rainbowKillDeactivateDuration.
                    if (manualBoost.boostCoinsCollected > 0) {
                        SendFireBallStartAnalytics(o);
                        HandleBoostCoin(boostSystem, manualBoost);
                        DefeatEnemy(shrink);
                    }
                    ae = new AnalysisEvent("rainbow_end");
                    ae.AddLayer("chunk");
                    ae.AddLayer(LevelCreator.instance.CurrentChunk.name);
                    AnalysisManager.ReportDesign(ae);
                    ae = new AnalysisEvent("rainbow_end");
                    ae.AddLayer("environment");
                    ae.AddLayer((LevelCreator.instance.CurrentChunk as Chunk).Environment.name);
                    AnalysisManager.ReportDesign(ae);
                    ae = new AnalysisEvent("rainbow_end");
                    ae.AddLayer("enemey_type");
                    ae.AddLayer(o.DictionaryOverrideKey);
                    AnalysisManager.ReportDesign(ae);
                    StartCoroutine(DeactivateRainbowIn(rainbowKillDeactivateDuration));
                }
                return false;
            } else if (BoostSystem.IsBallin || manualBoost.boostCoinsCollected > 0) {
                if (!BoostSystem.IsBallin) {
                    SendFireBallStartAnalytics(o);
                    HandleBoostCoin(boostSystem, manualBoost);
                }
                ae = new AnalysisEvent("enemy_destroyed");
                ae.AddLayer("enemey_type");
                ae.AddLayer(o.DictionaryOverrideKey);
                AnalysisManager.ReportDesign(ae);
                ae = new AnalysisEvent("enemy_destroyed");
                ae.AddLayer("chunk");
                ae.AddLayer(LevelCreator.instance.CurrentChunk.name);
                AnalysisManager.ReportDesign(ae);
                ae = new AnalysisEvent("enemy_destroyed");
                ae.AddLayer("environment");
                ae.AddLayer((LevelCreator.instance.CurrentChunk as Chunk).Environment.name);
                AnalysisManager.ReportDesign(ae);
                DefeatEnemy(shrink);
                return false;
            } else {
                // Only this branch returns true, which blocks scoring for the hit.
                DeathProcedure(hitTransform, o);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Deactivates the rainbow in.
    /// </summary>
    /// <returns>The rainbow in.</returns>
    /// <param name="sec">Second.</param>
    private IEnumerator DeactivateRainbowIn(float sec) {
        yield return new WaitForSeconds(sec);
        boostSystem.StopRainbows();
    }

    /// <summary>
    /// Deaths the procedure.
    /// </summary>
    /// <param name="hitTransform">Hit transform.</param>
    /// <param name="obstacle">Obstacle.</param>
    public void DeathProcedure(Transform hitTransform, Obstacle obstacle) {
        if (isAlive) {
            // The analytics cause is the obstacle's transform path, not the name of the child
            // collider that was hit.
            var cause = ChildcareHelper.GetFamilyTree(obstacle.transform);
            ReportPlayerDeath(cause);
            ReportCoins();
            ReportScore();
            Die(hitTransform);
        }
    }

    /// <summary>
    /// Defeats the enemy.
    /// </summary>
    /// <param name="shrink">Shrink.</param>
    private void DefeatEnemy(ShrinkScript shrink) {
        // Enemies without a ShrinkScript give no life or score, but the defeat event is still
        // broadcast.
        if (shrink != null) {
            lifeHandler.IncrementLife(shrink.LifeFromKill);
            if (shrink.ScoreFromKill > 0) {
                lscore.IncrementCoinsFromFireball(shrink.ScoreFromKill);
                shardTextFromObstacle.text = "+" + shrink.ScoreFromKill.ToString();
                obstacleShards.Play();
            }
            if ( shrink.GetComponent<BitingPlant>() != null )
            {
                boostSystem.SendMessage("PlayShrinkSound", SendMessageOptions.DontRequireReceiver);
            }
            shrink.Shrink();
        }
        var notEvent = new NotificationEvent("EnemyDefeated");
        CustomEventStream.Instance.Broadcast(notEvent, "Logic");
    }

    /// <summary>
    /// Handles the boost coin.
    /// </summary>
    /// <param name="boost">Boost.</param>
    /// <param name="manualBoost">Manual boost.</param>
    private void HandleBoostCoin(BoostSystem boost, ManualBoost manualBoost) {
        // A coin is spent only when fireball mode is not already active; the fireball is still
        // re-activated either way.
        if (!BoostSystem.IsBallin) {
            manualBoost.UseBoostCoin();
        }
        boost.ActivateFireball(manualBoost.BoostDuration);
    }

    /// <summary>
    /// Reports the power up.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="quantity">Quantity.</param>
    private void ReportPowerUp(string type, int quantity) {
        AnalysisEvent ae = new AnalysisEvent("PowerUp");
        ae.AddLayer(type);
        ae.Value = quantity;
        AnalysisManager.ReportDesign(ae);
    }

    /// <summary>
    /// Reports the score.
    /// </summary>
    private void ReportScore() {
        AnalysisManager.ReportDesign(new AnalysisEvent("Score") { Value = GetComponent<LamperScoreTracker>().Score });
    }

    /// <summary>
    /// Reports the coins.
    /// </summary>
    private void ReportCoins() {
        AnalysisManager.ReportDesign(new AnalysisEvent("Coin") { Value = GetComponent<LamperScoreTracker>().Coins });
    }       	
		
	/// <summary>
	/// The current health analytic.
	/// </summary>
	public static float currentHealthAnalytic;

	/// <summary>
	/// The obstacle analytic.
	/// </summary>
	public static Obstacle obstacleAnalytic;

	/// <summary>
	/// Reports the player death.
	/// </summary>
	/// <param name="cause">Cause.</param>
	public void ReportPlayerDeath(string cause)
	{
		AnalysisEvent ae = new AnalysisEvent( "Death" );
		ae.AddLayer( cause );

		// Measured from the last revive or level start, so after a revive only the current life is
		// counted.
		float measuredTime = Time.timeSinceLevelLoad - startTime;
		ae.Value = measuredTime;
		
		AnalysisManager.ReportDesign( ae );
    }

    /// <summary>
    /// The check timer.
    /// </summary>
    private float checkTimer;
    /// <summary>
    /// Checks the death condition.
    /// </summary>
    void CheckDeathCondition() {
		checkTimer += Time.deltaTime;
		// The raycast check runs about every 3 seconds, not every frame, to limit physics queries.
		if (checkTimer > 3) {
            checkTimer = 0;
            if ( !IsInsideChunk() )
            {
                Die( (Transform)null );
            }
		}
    }
	
    /// <summary>
    /// The to update counter.
    /// </summary>
    private float toUpdateCounter;
    /// <summary>
    /// Rotates the powerups.
    /// </summary>
    void RotatePowerups() {
		// Needs a non-empty queue; Dequeue throws on an empty one.
		AbstractCollectable ac = powerUps.Dequeue();
		powerUps.Enqueue(ac);
        NotificationEvent ne = new NotificationEvent();
        ne["Channel"] = "RingPowerUp";
        ne["Notification"] = "Rotate";
        Debug.LogWarning("about to broadcast event");
        CustomEventStream.Instance.Broadcast(ne, "Logic");
	}

    /// <summary>
    /// The total move distance.
    /// </summary>
    private float totalMoveDistance;

    /// <summary>
    /// The kk.
    /// </summary>
    static Callback kk;

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() {
		CheckDeathCondition();
		HandleBoost();
        // Counts down without a floor, so the timer is negative whenever no grace period is
        // active.
        obstacleGraceTimeRemaining -= Time.deltaTime;
	}

	/// <summary>
	/// Handles the boost.
	/// </summary>
	private void HandleBoost() {
		// The states step from Triggered to OnGoing to Ended to Idle. A pickup during OnGoing
		// moves the state back to Triggered without resetting the 0.5 second outline timer.
		if (status == BoostStatus.Triggered)
		{
			var ne = new NotificationEvent("Boosting");
			AsyncRaiseLogicEvent(ne, "Logic");
			status = BoostStatus.OnGoing;
		}
		if (status == BoostStatus.OnGoing)
		{
			BoostOutlineTime -= Time.deltaTime;   
		}
		// BoostOutlineTime is also decremented by TriggerBoostOutline, so both paths share one
		// timer.
		if (BoostOutlineTime < 0f)
		{
			BoostOutlineTime = .5f;
			status = BoostStatus.Ended;
		}
		if (status == BoostStatus.Ended)
		{
			// If both rainbow and fireball are active, the state stays Ended and the boost lines
			// stay up until one mode ends.
			if (!(BoostSystem.IsBallin) || !(BoostSystem.IsFabulous))
			{
				var ne = new NotificationEvent("Boosting");
				
				ne = new NotificationEvent("Destroy");
				ne["Destroy"] = "boostLines__PSYS";
				
				AsyncRaiseLogicEvent(ne, "DestroyListener");
				status = BoostStatus.Idle;
			}
		}
	}

	/// <summary>
	/// Determines whether this instance is inside chunk.
	/// </summary>
	/// <returns><c>true</c> if this instance is inside chunk; otherwise, <c>false</c>.</returns>
	bool IsInsideChunk() {
		// Counts as inside only when environment geometry lies on both sides along the world x
		// axis; needs an "Environment" layer to exist.
		return Physics.Raycast (new Ray( LamperTransform.position, Vector3.right ), float.PositiveInfinity, 1 << LayerMask.NameToLayer("Environment")) &&
			Physics.Raycast( new Ray( LamperTransform.position, -Vector3.right ), float.PositiveInfinity, 1 << LayerMask.NameToLayer("Environment"));
	}

    /// <summary>
    /// Gets the cached component.
    /// This method is used to avoid multiple usage of GetComponents. All fetched components are stored.
    /// </summary>
    /// <returns>The cached component.</returns>
    /// <param name="type">Type.</param>
    public Component GetCachedComponent(Type type) {
        // A null result is cached as well, so a component added later is never picked up.
        if (!componentDictionary.ContainsKey(type)) {
            componentDictionary[type] = base.GetComponent(type);
        }
        return componentDictionary[type];
    }
    Dictionary<Type, Component> componentDictionary = new Dictionary<Type,Component>();

    /// <summary>
    /// Gets the sound item indexed on <see cref="SoundItem.cause"/>
    /// </summary>
    public Dictionary<string, AudioClip> lamperSounds;

    public SoundItem[] items;

    /// <summary>
    /// Sound item for clips indexed at the string <see cref="cause"/>
    /// </summary>
    [Serializable]
    public struct SoundItem
    {
        public AudioClip sound;
        public string cause;
    }

    private ManualBoost manualBoost;
    private BoostSystem boostSystem;

    private enum BoostStatus
    {
        Idle,
        Triggered,
        OnGoing,
        Ended
    }

    public bool showGizmos = true;

    public float WallAvoidanceDistance = .5f;
}
