/*
 * Drives an Animator-based entity and passes its base-layer state changes on to the Animators
 * found in its child hierarchy. Awake calls Initiate, which subscribes to the logic channel and
 * fetches the entity's own Animator. Initiate also walks the required buffer, pivot and group
 * hierarchy to collect child Animators, wires the transition events, and builds hash-to-name
 * tables for states and transitions. An "Enter" action sets InScene, which starts the
 * DetectStateChange coroutine. That coroutine polls layer 0 each frame, raising the start event
 * once per named transition and the completion event on every state-hash change; completion logs,
 * may broadcast, and cascades a trigger to every child Animator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
/// <summary>
/// Logical representation of an Entity.
/// 
/// An Entity represents a behaviour/logical entity. It expects the following structure in the child
/// hierachy(Pivot)
/// 
/// [entity] x1
///     [buffer_grp] x1
///         [pivot_grp] x1 (expected only one here, did not scan for more)
///             [anim_grp | static_grp | parentanim_grp] x n(n>0)
///     If entity has parentanim_grp(This group always must cascade its own animator state to its child pivots), then the structure is different:
///         [parentanim_grp]
///             [pivot_grp] x n (n>0)
///                 [anim_grp | static_grp | parentanim_grp] x m(m>0)
///                             
///     Both structures above could be nested multiple time under a group. For example, the following pattern would work as well under the entity root:
///     .
///         [anim_grp]
///             [anim_grp0]
///                 [buffer_grp]
///                     [pivot_grp]
///                         [anim_grp | static_grp | parentanim_grp] x m(m>0)
///             [anim_grp1]
///                 [buffer_grp]
///                     [pivot_grp]
///                         [parentanim_grp]
///                             [pivot_grp] x m (m>0)
///                                 [anim_grp | static_grp | parentanim_grp] x k(k>0)
///             ...and so on.
///             
/// To add your own customized group to the Hierarchy, you need to add an inner class under entity class,
/// that REALIZES one of the already known interfaces (IParentAnimationGroup, IAnimationGroup, IStaticGroup) 
/// or INHERITS one of the already known base classes(AbstractGroup, AbstractAnimationGroup). You also need
/// to pass its type object to the KnownGroups Set under the static constructor in AbstractGroup class.
/// Example: 
///     
///     private class MyParentGroup : AbstaractGroup, IParentAnimationGroup
///     {
///        ........
///     }
///     
///     And then in static constructor of the abstract group class:
///     
///         KnownGroups.Add(typeof(Entity.MyParentGroup));
/// </summary>
public class Entity : LogicListener
{
    /// <summary>
    /// State names; hashed below with the "Base Layer." prefix so they equal
    /// AnimatorStateInfo.fullPathHash values.
    /// </summary>
    protected const string EnterSignal = "Enter";
    protected const string ExitSignal = "Exit";
    protected const string StaticSignal = "Static";
    /// <summary>
    /// Transition names; hashed without a layer prefix because they are matched against
    /// AnimatorTransitionInfo.userNameHash.
    /// </summary>
    protected const string ToEnterSignal = "ToEnter";
    protected const string ToExitSignal = "ToExit";
    protected const string ToStaticSignal = "ToStatic";
    
	/// <summary>
	/// Fallback names returned when a hash is missing from knownTransitions or knownSignals.
	/// </summary>
	private const string UnknownTransition = "ToUnknown";
	private const string UnknownSignal = "Unknown";
	
	/// <summary>
	/// Used as the CustomEvent type of the events broadcast by RaiseLogicCustomEvent.
	/// </summary>
	public const string StateTransitionCompleted = "Entity State Transtion Completed";
	public const string StateTransitionStarted = "Entity State Transition Started";
	
	public enum StateEventType { Started, Ended };
	public delegate void StateChangeEventHandler(int id);
	
	/// <summary>
	/// Raised from DetectStateChange with the new full-path state hash; Initiate attaches the
	/// default handlers.
	/// </summary>
	public event StateChangeEventHandler StateTransitionCompleteEvent;
	public event StateChangeEventHandler StateTransitionStartEvent;
	
	protected Animator state;
	protected List<Animator> childAnimators;
	private Buffer buffer;
	
	/// <summary>
	/// Backing field; DetectStateChange reads it at each loop pass, so setting it false ends the
	/// polling loop.
	/// </summary>
	private bool inScene;
    public bool InScene
    {
        get { return inScene; }
        private set
        {
            // Only a false-to-true change starts polling, so repeated Enter calls don't start a
            // second coroutine. If the object is inactive in the hierarchy, InScene still becomes
            // true but no coroutine starts. Later Enter calls then do nothing until InScene has
            // been set false.
            if (value && inScene != value)
            {
                inScene = value;
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(DetectStateChange());
                }                
            }
            else
            {
                inScene = value;
            }
        }
    }
    /// <summary>
    /// Controls only the broadcast in RaiseLogicCustomEvent; logging and cascading to children
    /// happen either way.
    /// </summary>
    public bool signalLogic = false;
	
	/// <summary>
	/// Inspector-supplied names merged into the lookup tables during Initiate; a hash that is
	/// already present makes Dictionary.Add throw ArgumentException.
	/// </summary>
	public KnownSignal[] AdditionalKnownSignals;
	public KnownTransition[] AdditionalKnownTransitions;
    protected Dictionary<int, string> knownSignals;
	protected Dictionary<int, string> knownTransitions;
	
	[Serializable]
	public struct KnownSignal
	{
		public string name;
		/// <summary>
		/// Hashed as given and looked up against full-path state hashes, so it resolves only if
		/// written as a full path, such as "Base Layer.Idle".
		/// </summary>
		public string triggerName;
	}
	
	[Serializable]
	public struct KnownTransition
	{
		public string name;
		/// <summary>
		/// Hashed as given and matched against the transition's userNameHash.
		/// </summary>
		public string transitionName;
	}

    /// <summary>
    /// Full-path hashes, e.g. of "Base Layer.Enter", for matching states reported by
    /// GetCurrentAnimatorStateInfo.
    /// </summary>
    protected readonly int EnterSignalId = Animator.StringToHash("Base Layer." + EnterSignal);
    protected readonly int ExitSignalId = Animator.StringToHash("Base Layer." + ExitSignal);
    protected readonly int StaticSignalId = Animator.StringToHash("Base Layer." + StaticSignal);
    protected readonly int ToEnterSignalId = Animator.StringToHash("To" + EnterSignal);
    protected readonly int ToExitSignalId = Animator.StringToHash("To" + ExitSignal);
    protected readonly int ToStaticSignalId = Animator.StringToHash("To" + StaticSignal);

    private void Start()
    {
    }

    private void Awake()
    {
        Initiate();
    }

    private void Update()
    {

    }

    /// <summary>
    /// A missing "Type" reads null and falls to the default branch. Only the "Enter" action is
    /// handled; every other action, including "Exit", is ignored here.
    /// </summary>
    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        string Type = (string)logicEvent["Type"];
        switch (Type)
        {
            case "Action":
                // Type is "Action" in this branch, so this reads the "Action" key that ActionEvent
                // fills.
                string ActionType = (string)logicEvent[Type];
                switch (ActionType)
                {
                    case EnterSignal:
                        Enter();
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    #region Initiations
    /// <summary>
    /// base.Initiate subscribes to the logic channel first. The Animator must be fetched before
    /// PopulateAnimatorList, which sets state.logWarnings. An entity without an Animator throws
    /// here.
    /// </summary>
    public override void Initiate()
    {
        base.Initiate();
        state = gameObject.GetComponent<Animator>();
        if (state == null)
        {
            throw new UnityException("Entity initiated with no State");
        }
        PopulateAnimatorList();
		InitiateStateChangeEvents();
		InitializeKnownSignals();
		InitializeKnownTransitions();
    }

	private void InitializeKnownSignals()
	{
		// Rebuilt on each call, so a repeated Initiate does not collide with the three built-in
		// entries.
		knownSignals = new Dictionary<int, string>();
		knownSignals.Add(EnterSignalId, EnterSignal);
		knownSignals.Add(ExitSignalId, ExitSignal);
		knownSignals.Add(StaticSignalId, StaticSignal);
		foreach(KnownSignal s in AdditionalKnownSignals)
		{
			knownSignals.Add(Animator.StringToHash(s.triggerName), s.name);
		}
	}
	
	private void InitializeKnownTransitions()
	{
		knownTransitions = new Dictionary<int, string>();
		knownTransitions.Add(ToEnterSignalId, ToEnterSignal);
		knownTransitions.Add(ToExitSignalId, ToExitSignal);
		knownTransitions.Add(ToStaticSignalId, ToStaticSignal);
		foreach(KnownTransition t in AdditionalKnownTransitions)
		{
			knownTransitions.Add(Animator.StringToHash(t.transitionName), t.name);
		}
	}

    private void PopulateAnimatorList()
    {
        // The entity must have exactly one direct child, the buffer; zero or several children
        // throw.
        List<GameObject> firstLevelChildren = ChildcareHelper.ReturnFirstLevelOfChildren(gameObject);
        if (firstLevelChildren.Count != 1)
        {
            throw new UnityException("Entity must have one child.");
        }
        buffer = new Buffer(firstLevelChildren[0]);
        // Turns off Animator warnings on the entity and every child. CascadeStateChange sets
        // triggers by state hash that a child controller may not define.
        state.logWarnings = false;
        childAnimators = buffer.GetAnimators();
        foreach (Animator animator in childAnimators)
        {
            animator.logWarnings = false;
        }
    }

	private void InitiateStateChangeEvents()
	{
		// Handlers run in subscription order: the start broadcast, then the log line.
		StateTransitionStartEvent += RaiseStateChangeStartLogicEvent;
		StateTransitionStartEvent += ReportStateChangeStartEvent;
		
		// Completion handlers run in this order: log, broadcast, then cascade to the children.
		StateTransitionCompleteEvent += ReportStateChangeEvent;
		StateTransitionCompleteEvent += RaiseStateChangeLogicEvent;
		StateTransitionCompleteEvent += CascadeStateChange;
	}
	
	protected virtual void RaiseStateChangeLogicEvent(int stateId)
	{
		string stateName = ConvertStateIdToName(stateId);
		RaiseLogicCustomEvent(stateId, stateName, StateTransitionCompleted);
		
	}
	
	protected virtual void RaiseStateChangeStartLogicEvent(int transitionId)
	{
		string transitionName = ConvertTransitionIdToName(transitionId);
		RaiseLogicCustomEvent(transitionId, transitionName, StateTransitionStarted);
	}
	
    /// <summary>
    /// The event carries "Type", "StateId" (int), "Entity" (this GameObject) and "StateName", and
    /// goes to "Logic". LogicEventHandler ignores these events when they come back, because their
    /// type is not "Action".
    /// </summary>
    protected void RaiseLogicCustomEvent(int id, string name, string type)
    {
        if (signalLogic)
        {
            CustomEvent logicEvent = new CustomEvent(type);
            logicEvent["StateId"] = id;
		    logicEvent["Entity"] = gameObject;
		    logicEvent["StateName"] = name;
		    CustomEventStream.Instance.Broadcast(logicEvent, "Logic");
        }
    }
	
	protected string ConvertStateIdToName(int stateId)
	{
		return ConvertIdToNameFromDictionary(stateId, UnknownSignal, knownSignals);
	}
	
	protected string ConvertTransitionIdToName(int transitionId)
	{
		return ConvertIdToNameFromDictionary(transitionId, UnknownTransition, knownTransitions);
	}
	
	/// <summary>
	/// Example: a hash absent from knownSignals returns "Unknown", and one absent from
	/// knownTransitions returns "ToUnknown".
	/// </summary>
	protected string ConvertIdToNameFromDictionary(int id, string notFoundName, Dictionary<int, string> dictionary)
	{
		bool retrieved = dictionary.ContainsKey(id);
		string result = retrieved ? dictionary[id] : notFoundName;
		return result;
	}
	
	public void ReportStateChangeEvent(int id)
	{
		Report(gameObject.name + " changed state to " + ToStringStateId(id));
	}
	
	public void ReportStateChangeStartEvent(int id)
	{
		Report(gameObject.name + " started statechange: " + ToStringTransitionId(id));
	}
	
	private string ToStringStateId(int id)
	{
		return "State( " + id + "," + ConvertStateIdToName(id) + ")";
	}
	
	private string ToStringTransitionId(int id)
	{
		return "Transition( " + id + "," + ConvertTransitionIdToName(id) + ")";
	}
	
	/// <summary>
	/// Runs while InScene is true, yielding once per frame. It compares the layer-0 state hash with
	/// the previous frame's value and watches for named transitions.
	/// </summary>
	private IEnumerator DetectStateChange()
	{
		bool transitionStarted = false;
		Report("Detecting StateChange for Entity: " + gameObject.name);
		AnimatorStateInfo currentStateInfo = state.GetCurrentAnimatorStateInfo(0);
        currentStateInfo.ToString();
		// Taking the initial hash as the baseline keeps the starting state from being reported as
		// a change on the first frame.
		int savedStateId = currentStateInfo.fullPathHash;
		Report("Starting Id for Entity " + gameObject.name + " is " + ToStringStateId(savedStateId));
        while (inScene)
        {
			currentStateInfo = state.GetCurrentAnimatorStateInfo(0);
			int currentStateId = currentStateInfo.fullPathHash;
			AnimatorTransitionInfo info = state.GetAnimatorTransitionInfo(0);
			// userNameHash is 0 when no transition runs or the transition is unnamed.
			// transitionStarted latches, so the start event fires once per transition and re-arms
			// only after a frame without a named transition. Two named transitions back to back
			// with no gap count as one.
			if (info.userNameHash != 0)
			{
				if (!transitionStarted)
				{
					// Invoked without a null check; it relies on the handlers that Initiate
					// attaches.
					StateTransitionStartEvent(info.userNameHash);
				}
				transitionStarted = true;
			}
			else
			{
				transitionStarted = false;
			}
			// Example: a saved hash for "Base Layer.Static" followed by a current hash for "Base
			// Layer.Exit" raises completion with ExitSignalId once. The next frame's saved hash
			// equals the current one, so it does not repeat.
			if (currentStateId != savedStateId)
			{
				if (StateTransitionCompleteEvent != null)
				{
					StateTransitionCompleteEvent(currentStateId);
				}
			}
			savedStateId = currentStateId;
            yield return null;
		}
		yield return null;
    }

	/// <summary>
	/// Sets a trigger whose hash equals the parent's new full-path state hash on each child
	/// Animator. A child reacts only if its controller has a trigger with that exact name, such as
	/// "Base Layer.Enter".
	/// </summary>
	protected virtual void CascadeStateChange(int id)
	{
		Report("Cascading " + id);
		foreach (Animator animator in childAnimators)
			animator.SetTrigger(id);
	}

    public override void Terminate()
    {
        base.Terminate();
    }
    #endregion

    public virtual void Enter()
    {
        Report("Entity " + name + " Enter");
        // Going through the setter is what starts DetectStateChange when InScene was false.
        InScene = true;
    }

    public virtual void Exit()
    {
        Report("Entity " + name + " Exit");
        // Setting false makes the polling loop exit at its next check.
        InScene = false;
    }

    public static void Report(string str)
    {
        DL.DeLogger.Debug(str, "Entity", true);
        DL.DeLogger.Log(str, "Entity", true);
    }

    #region Constructs
    /// <summary>
    /// Wraps the single buffer_grp child and the single pivot_grp beneath it. Any name or count
    /// mismatch throws, which aborts Initiate.
    /// </summary>
    private class Buffer
    {
        public const string NameStart = "buffer_grp";

        private Pivot pivot;

        public Buffer(GameObject buffer)
        {
            // A prefix test, so a name such as "buffer_grp_main" is accepted.
            if (!buffer.name.StartsWith(NameStart))
            {
                throw new UnityException("Buffer must have name starting with " + "buffer_grp");
            }
            List<GameObject> firstLevelChildren = ChildcareHelper.ReturnFirstLevelOfChildren(buffer);
            if (firstLevelChildren.Count != 1)
            {
                Report("Buffer Constructor within Entity got no children");
                throw new UnityException("Buffer must have ONE and ONLY ONE object under for pivot");
            }
            pivot = new Pivot(firstLevelChildren[0]);
        }

        public List<Animator> GetAnimators()
        {
            return pivot.GetAnimators();
        }
    }

    /// <summary>
    /// Turns each direct child of a pivot_grp into a group object. Every child must start with a
    /// registered prefix, or InstantiateGroup throws.
    /// </summary>
    private class Pivot
    {
        public const string NameStart = "pivot_grp";

        private HashSet<IGroup> allGroups;
        public HashSet<IGroup> AllGroups
        {
            get { return allGroups; }
        }

        private HashSet<AnimationGroup> animationGroups;
        public HashSet<AnimationGroup> AnimationGroups
        {
            get { return animationGroups; }
        }

        private HashSet<StaticGroup> staticGroups;
        public HashSet<StaticGroup> StaticGroups
        {
            get { return staticGroups; }
        }

        public Pivot(GameObject pivotObject)
        {
            if (!IsPivot(pivotObject))
            {
                throw new UnityException("PivotOffset must have name starting with " + "pivot_grp");
            }
            allGroups = new HashSet<IGroup>();
            animationGroups = new HashSet<AnimationGroup>();
            staticGroups = new HashSet<StaticGroup>();

            List<GameObject> children = ChildcareHelper.ReturnFirstLevelOfChildren(pivotObject);
            // An empty pivot throws instead of giving an entity with no groups.
            if (children.Count <= 0) throw new UnityException("Pivot must contain at least one group");

            foreach (GameObject child in children)
            {
                AbstractGroup group = AbstractGroup.InstantiateGroup(this, child);
                allGroups.Add(group);
                Type animGroupType = typeof(AnimationGroup);
                Type staticGroupType = typeof(StaticGroup);

                // ParentAnimationGroup and AnimationGroup are siblings under
                // AbstractAnimationGroup, so a parent group lands only in allGroups.
                if (animGroupType.IsInstanceOfType(group))
                {
                    animationGroups.Add((AnimationGroup)group);
                }
                else if (staticGroupType.IsInstanceOfType(group))
                {
                    staticGroups.Add((StaticGroup)group);
                }
            }

        }

        public static bool IsPivot(GameObject pivotObject)
        {
            return pivotObject.name.StartsWith(NameStart);
        }

        /// <summary>
        /// Collects animators from every group derived from AbstractAnimationGroup; static groups
        /// add none. Parent groups recurse into their nested pivots. HashSet iteration sets the
        /// order.
        /// </summary>
        public List<Animator> GetAnimators()
        {
            List<Animator> animators = new List<Animator>();
            foreach (IGroup group in AllGroups)
            {
                AbstractAnimationGroup animationGroup = group as AbstractAnimationGroup;
                if (animationGroup != null) animators.AddRange(animationGroup.GetAnimators());
            }
            return animators;
        }
    }

    private interface IGroup
    {
        Pivot ParentPivot { get; }
    }

    private abstract class AbstractGroup : IGroup
    {
        protected Pivot parentPivot;
        public Pivot ParentPivot
        {
            get { return parentPivot; }
        }

        /// <summary>
        /// Tried in list order; the first type whose NameStart is a prefix of the child's name is
        /// instantiated.
        /// </summary>
        protected static List<Type> KnownGroups;

        static AbstractGroup()
        {
            KnownGroups = new List<Type>();
            KnownGroups.Add(typeof(ParentAnimationGroup));
            KnownGroups.Add(typeof(AnimationGroup));
            KnownGroups.Add(typeof(StaticGroup));
        }

        public static AbstractGroup InstantiateGroup(Pivot parent, GameObject candidate)
        {
            string nameOfCandidate = candidate.name;
            foreach (Type knownGroup in KnownGroups)
            {
                // Each registered type must declare a public const string NameStart;
                // GetRawConstantValue reads its literal value.
                FieldInfo startName = knownGroup.GetField("NameStart");
                string nameStart = (string)startName.GetRawConstantValue();
                if (nameOfCandidate.StartsWith(nameStart))
                {
                    // Needs a public constructor taking (Pivot, GameObject, bool) on the
                    // registered type.
                    return (AbstractGroup)Activator.CreateInstance(knownGroup, parent, candidate, true);
                }
            }
            throw new UnityException("Name " + nameOfCandidate +
                " is not a known groups' starting name. Make sure to modify static constructor of AbstractGroup if you have added a new group");
        }

        /// <summary>
        /// With checkName false the prefix check is skipped; a mismatch otherwise throws.
        /// </summary>
        public AbstractGroup(Pivot parent, GameObject self, string nameStart, bool checkName = true)
        {
            if (checkName && !self.name.StartsWith(nameStart))
            {
                throw new UnityException(GetType().ToString() +
                    " object must start with " + nameStart);
            }
            parentPivot = parent;
        }
    }

    private interface IParentAnimationGroup : IGroup
    {
        HashSet<Pivot> Pivots { get; }
    }

    private interface IAnimationGroup : IGroup
    {
        Animator GroupAnimator { get; }
    }

    private abstract class AbstractAnimationGroup : AbstractGroup, IGroup, IAnimationGroup
    {
        protected Animator groupAnimator;
        public Animator GroupAnimator
        {
            get { return groupAnimator; }
        }
        public AbstractAnimationGroup(Pivot parent, GameObject self, string nameStart, bool checkName = true)
            : base(parent, self, nameStart, checkName)
        {
            // Every anim_grp and parentanim_grp object must carry an Animator, or construction
            // throws.
            groupAnimator = self.GetComponent<Animator>();
            if (groupAnimator == null)
            {
                throw new UnityException("Animation group " + self + " does not contain Animator");
            }
        }

        /// <summary>
        /// The base returns only the group's own Animator.
        /// </summary>
        public virtual List<Animator> GetAnimators()
        {
            List<Animator> result = new List<Animator>(1);
            result.Add(GroupAnimator);
            return result;
        }
    }

    private class ParentAnimationGroup : AbstractAnimationGroup
    {
        public const string NameStart = "parentanim_grp";

        protected HashSet<Pivot> childPivots;

        public ParentAnimationGroup(Pivot parent, GameObject self, bool checkName = true) :
            base(parent, self, NameStart, checkName)
        {
            childPivots = new HashSet<Pivot>();
            // Each direct child must be a pivot_grp, built recursively as a new Pivot; any other
            // child throws. A parentanim_grp with no children is accepted and contributes only its
            // own Animator.
            List<GameObject> firstLevelGroups = ChildcareHelper.ReturnFirstLevelOfChildren(self);

            foreach (GameObject group in firstLevelGroups)
            {
                if (Pivot.IsPivot(group))
                {
                    Pivot pivot = new Pivot(group);
                    childPivots.Add(pivot);
                }
                else
                {
                    throw new UnityException("Group "
                        + self.name +
                        " MUST NOT contain objects other than pivot and meshholder");
                }
            }
        }

        /// <summary>
        /// Own Animator first, then each nested pivot's Animators.
        /// </summary>
        public override List<Animator> GetAnimators()
        {
            List<Animator> childAnimators = base.GetAnimators();
            foreach (Pivot pivot in childPivots)
            {
                List<Animator> innerChildAnimators = pivot.GetAnimators();
                childAnimators.AddRange(innerChildAnimators);
            }

            return childAnimators;
        }
    }

    private class AnimationGroup : AbstractAnimationGroup
    {
        public const string NameStart = "anim_grp";

        public AnimationGroup(Pivot parent, GameObject self, bool checkName = true) :
            base(parent, self, NameStart, checkName)
        { }
    }

    private interface IStaticGroup : IGroup
    { /*currently no extra functionality needed for static groups.*/ }

    /// <summary>
    /// Holds no Animator, so it is checked by name and adds nothing to cascading.
    /// </summary>
    private class StaticGroup : AbstractGroup, IGroup, IStaticGroup
    {
        public const string NameStart = "static_grp";

        public StaticGroup(Pivot parent, GameObject self, bool checkName = true) :
            base(parent, self, NameStart, checkName)
        { }
    }
    #endregion
}
