/*
 * Drives a gaze cursor that fills through its Animator and then lets the player pick one of the
 * choices registered by OnChoiceSpawned. OnFilled records the cursor's position as Origin. Once
 * the fill animation completes, Update turns Selecting on, and each frame the look point, CursorZ
 * ahead along the initial parent's forward axis, is compared with the choices around Origin.
 * Bringing the cursor within LiveSelectionSensitivity of a choice, or clicking while Filled,
 * broadcasts a Selection notification and clears the state; looking away from every choice
 * broadcasts CancelChoice. In gear-shift mode, transforms named cursor are slid toward a locked
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norlanor.Framework;
using UnityEngine;
using Base = Norlanor.Framework.Base;
public class CursorNew : Base {
    /// <summary>
    /// Filled together with IdFromChoices by OnChoiceSpawned; Clear empties this list but leaves
    /// the id map as it is.
    /// </summary>
    public List<Transform> choices = new List<Transform>();
    public Dictionary<Transform, string> IdFromChoices = new Dictionary<Transform, string>();
    [HideInInspector]
    public bool UseGearShift;
    private Vector3 initialVector3;
    private Transform initialParent;
    public AudioClip cancelSound;
    public AudioClip fillingSound;
    public AudioClip confirmSound;
    public AudioClip deselectSound;
    /// <summary>
    /// Negative until first read, then cached as the cursor's rest depth under its initial parent; a
    /// real depth below zero would be reread every time.
    /// </summary>
    private float CursorZ = -1;
    private bool EmittedFilledEvent;
    private bool CanTravel;
    /// <summary>
    /// In gear-shift mode, the cursor within this distance of Origin counts as home, and the look
    /// point within it counts as resting.
    /// </summary>
    private float DeadZoneRadius = 0.2f;
    /// <summary>
    /// Cursor world position captured in OnFilled; every choice distance and direction is measured
    /// from here.
    /// </summary>
    private Vector3 Origin;
    /// <summary>
    /// Target choice for selection; gear-shift mode keeps it across frames until the cursor passes
    /// back through Origin.
    /// </summary>
    private Transform closestChoice;
    public Transform InitialParent {
        get {
            return initialParent;
        }
    }
    private Vector3 WorldSpaceLookPosition {
        get {
            if (CursorZ < 0) {
                CursorZ = initialVector3.z;
            }
            // Built from the parent's current pose, so the look point follows the parent's
            // rotation even while the cursor is detached.
            Vector3 CursorLookPosition = InitialParent.position + InitialParent.forward * CursorZ;
            return CursorLookPosition;
        }
    }
    /// <summary>
    /// Returns Origin unless some choice is strictly nearer to source than Origin is. With source 1
    /// from Origin and choices 2 and 0.5 away, the 0.5 one wins; an empty list yields Origin.
    /// </summary>
    private Vector3 GetClosestChoiceFromSource(Vector3 source) {
        Vector3 closestChoice = Origin;
        float closestDistance = Vector3.Distance(Origin, source);
        for (int a = 0, n = choices.Count; a < n; a++) {
            float distance = Vector3.Distance(choices[a].position, source);
            if (distance < closestDistance) {
                closestDistance = distance;
                closestChoice = choices[a].position;
            }
        }
        return closestChoice;
    }
    private Vector3 ChoiceClosestToCursor {
        get {
            return GetClosestChoiceFromSource(Position);
        }
    }
    private Vector3 ChoiceClosestToWorldSpaceLookPosition {
        get {
            return GetClosestChoiceFromSource(WorldSpaceLookPosition);
        }
    }
    public float ChoiceEscapeZoneRadius = 1f;
    /// <summary>
    /// Zero when the look point is nearer Origin than any choice, because Origin is then the
    /// returned point.
    /// </summary>
    public float Radius {
        get {
            return Vector3.Distance(ChoiceClosestToWorldSpaceLookPosition, Origin);
        }
    }
    private void MoveOnlyCursor(Vector3 movementVector) {
        // Applied through HierarchyHelper.MutateDescendants, with a predicate matching names that
        // contain cursor in lower case. Each match is unparented and its children detached, so
        // only it shifts by movementVector while everything else keeps its world position. Then
        // the children and the old parent are restored.
        HierarchyHelper.MutateDescendants(ObjectTransform, (Transform trans) => trans.name.ToLower().Contains("cursor"), (Transform trans) => {
            var oldParent = trans.parent;
            // Unshackling from parent.
            var children = new List<Transform>();
            trans.parent = null;
            foreach (Transform child in trans) {
                children.Add(child);
            }
            for (int a = 0, n = children.Count; a < n; a++) {
                children[a].parent = null;
            }
            // Move parent without children.
            trans.position += movementVector;
            for (int a = 0, n = children.Count; a < n; a++) {
                children[a].parent = trans;
            }
            // Reset parent after children are added.
            trans.parent = oldParent;
        });
    }
    /// <summary>
    /// Compares unit directions from Origin rather than positions, so the choice whose direction
    /// best matches the look direction wins however far away it is. Returns null when choices is
    /// empty.
    /// </summary>
    private Transform ClosestChoiceFromLookPosition {
        get {
            Transform closestChoice = null;
            float closestDistance = float.MaxValue;
            Vector3 lookPosition = (WorldSpaceLookPosition - Origin).normalized;
            for (int a = 0, n = choices.Count; a < n; a++) {
                Vector3 choicePosition = (choices[a].position - Origin).normalized;
                float choiceDistance = Vector3.Distance(choicePosition, lookPosition);
                if (choiceDistance < closestDistance) {
                    closestDistance = choiceDistance;
                    closestChoice = choices[a];
                }
            }
            return closestChoice;
        }
    }
    public string CursorFilledAnimationStateName = "cursor_filled";
    public string CursorEmptyAnimationStateName = "cursor_empty";
    private Animator objectAnimator;
    public Animator ObjectAnimator {
        get {
            if (objectAnimator == null) {
                objectAnimator = GetComponent<Animator>();
            }
            return objectAnimator;
        }
    }
    private bool filled;
    public bool Filled {
        get {
            return filled;
        }
        // Writes the Animator's filled flag only when the value changes.
        set {
            if (filled != value) {
                Animator.SetBool("filled", value);
                filled = value;
            }
        }
    }
    private bool filling;
    public bool Filling {
        get {
            return filling;
        }
        // Every assignment broadcasts UIBeginFill, unless the fill is already complete, or
        // UIEndFill; LogicEventHandler turns these into starting or stopping the looping fill
        // sound.
        set {
            filling = value;
            ObjectAnimator.SetBool("filled", filling);
            if (value && !IsFilled) {
                RaiseUINotification("UIBeginFill");
            } else {
                RaiseUINotification("UIEndFill");
            }
        }
    }
    public bool IsFilled {
        get {
            // Complete means animator layer 0 is not mid-transition and is in the state named
            // CursorFilledAnimationStateName. Each true read also broadcasts UIEndFill.
            bool complete = !ObjectAnimator.IsInTransition(0) && ObjectAnimator.GetCurrentAnimatorStateInfo(0).IsName(CursorFilledAnimationStateName);
            if (complete) {
                RaiseUINotification("UIEndFill");
            }
            return complete;
        }
    }
    private bool selecting;
    public bool Selecting {
        get {
            return selecting;
        }
        set {
            selecting = value;
        }
    }
    /// <summary>
    /// Resets the fill and selection flags and the choice list. Called from OnDisable, and by name
    /// through SendMessage in OnOutofSight.
    /// </summary>
    private void Clear() {
        Filled = false;
        Filling = false;
        Selecting = false;
        EmittedFilledEvent = false;
        choices.Clear();
    }
    private void OnOutofSight() {
        // Prevent confirmation from being sent if cursor is out of view.
        SendMessage("Clear", options: SendMessageOptions.DontRequireReceiver);
    }
    public float EditorSelectionSensitivity = 0.2f;
    public float LiveSelectionSensitivity = 0.2f;
    private void Update() {
        // Short-circuit order keeps IsFilled, which broadcasts when true, from being read again
        // once EmittedFilledEvent is set.
        if (!EmittedFilledEvent && gameObject.activeInHierarchy && Filling && IsFilled) {
            EmittedFilledEvent = true;
            Selecting = true;
        }
        if (UseGearShift) {
            GearShiftCursorMovement();
        } else {
            // Gear-shift mode runs this same cancel check inside GearShiftCursorMovement.
            if (Selecting && LookingOutOfBounds()) {
                RaiseCancelChoiceEvent();
            }
        }
        // A click while Filled confirms with the fixed id yup, whatever choice is near.
        if (Filled && Input.GetMouseButtonDown(0)) {
            ObjectAnimator.SetTrigger("tap");
            RaiseChoiceSelectEvent("yup");
        }
        float SelectionSensitivity = LiveSelectionSensitivity;

        if (Selecting) {
            // Gear-shift keeps the choice it locked while travelling.
            if (!UseGearShift) {
                closestChoice = ClosestChoiceFromLookPosition;
            }
            // With no choice, Origin is the target, so nothing is selected, though gear-shift may
            // still snap the cursor to Origin.
            Vector3 ClosestTargetPosition = closestChoice == null ? Origin : closestChoice.position;
            float distance = Vector3.Distance(ClosestTargetPosition, Position);
            if (distance < SelectionSensitivity) {
                if (UseGearShift) {
                    // Snaps the cursor exactly onto the target once it is within range.
                    MoveOnlyCursor(ClosestTargetPosition - Position);
                }
                if (closestChoice != null) {
                    // The choice must have come through OnChoiceSpawned to have an id.
                    // RaiseChoiceSelectEvent then clears the state, so Selecting drops and this
                    // fires once per fill.
                    RaiseChoiceSelectEvent(IdFromChoices[closestChoice]);
                }
            }
        }
    }
    /// <summary>
    /// True only when every choice fails both tests: the look point is within
    /// ChoiceEscapeZoneRadius of Origin, or it is nearer the choice than Origin is and within that
    /// radius of the line through Origin and the choice. With no choices it is never out of bounds.
    /// </summary>
    private bool LookingOutOfBounds() {
        if (choices.Count == 0) { return false; }

        for (int i = 0, n = choices.Count; i < n; i++) {
            var worldSpaceLookPosition = WorldSpaceLookPosition;
            var choicePosition = choices[i].position;
            // Looking close to origin is ok
            float lookingDistance = Vector3.Distance(worldSpaceLookPosition, Origin);
            if (lookingDistance < ChoiceEscapeZoneRadius) {
                return false;
            }
            // Things in front of you are ok
            float lookingDistFromChoice = comparerDistance(worldSpaceLookPosition, choicePosition);
            float originDistFromChoice = comparerDistance(Origin, choicePosition);
            if (lookingDistFromChoice < originDistFromChoice) {
                // Only when close to the line
                float distanceToLine = DistanceToLine(choicePosition, Origin, worldSpaceLookPosition);
                if (distanceToLine < ChoiceEscapeZoneRadius) {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Squared distance keeps the order of two distances without a square root, which is all the
    /// comparison needs.
    /// </summary>
    private static float comparerDistance(Vector3 a, Vector3 b) {
        return (a - b).sqrMagnitude;
    }

    /// <summary>
    /// Gives the distance from point to the line through a and b.
    /// </summary>
    private static float DistanceToLine(Vector3 a, Vector3 b, Vector3 point) {
        // The cross product of the unit direction with the offset has the perpendicular distance
        // as its length. For example, a at zero, b at (1,0,0) and point (2,3,0) give 3.
        return Vector3.Cross((b - a).normalized, point - a).magnitude;
    }
    private void GearShiftCursorMovement() {
        // Move cursor toward choice closest to look position.
        if (Selecting) {
            if (LookingOutOfBounds()) {
                RaiseCancelChoiceEvent();
                return;
            }

            // CanTravel is set whenever the cursor is home and cleared once a choice is locked, so
            // the target can change only after passing back through Origin.
            bool inOrigin = Vector3.Distance(Position, Origin) < DeadZoneRadius;
            bool inDeadZone = Vector3.Distance(WorldSpaceLookPosition, Origin) <= DeadZoneRadius;

            if (inOrigin) {
                CanTravel = true;
            }

            if (inDeadZone) {
                // Move the cursor back to the origin.
                Vector3 directionVector = Origin - Position;
                MoveOnlyCursor(directionVector);
            } else {
                if (CanTravel) {
                    closestChoice = ClosestChoiceFromLookPosition;
                    CanTravel = false;
                }
                Vector3 ClosestTargetPosition = closestChoice == null ? Origin : closestChoice.position;

                Vector3 DirectionToShift = WorldSpaceLookPosition - Origin;
                Vector3 DirectionIntended = ClosestTargetPosition - Origin;
                // The projection points along or against DirectionIntended, so the distance
                // between the unit vectors is near 0 or 2. It exceeds the square root of two only
                // when the look offset points away from the target; a zero projection normalises
                // to zero and gives 1.
                Vector3 HypotheticalCamPosition = Vector3.Project(DirectionToShift, DirectionIntended);
                float iterationDot = Vector3.Distance(DirectionIntended.normalized, HypotheticalCamPosition.normalized);

                float distanceToLocation;
                float distanceToTargetLocation;
                float percentage;

                distanceToLocation = Vector3.Distance(Origin, WorldSpaceLookPosition);
                distanceToTargetLocation = Vector3.Distance(Origin, ClosestTargetPosition);
                // Share of the way to the target covered by the look point. A look point 0.5 from
                // Origin with the target 2 away gives 0.25.
                percentage = Mathf.Clamp01(distanceToLocation / distanceToTargetLocation);

                if (iterationDot > 1.4142135f) {
                    percentage = 0;
                }

                Vector3 destination = Vector3.Lerp(Origin, ClosestTargetPosition, percentage);
                // Each frame covers a fifth of the remaining gap, easing the cursor toward the
                // destination.
                Vector3 newPosition = Vector3.Lerp(Position, destination, 0.2f);

                MoveOnlyCursor(newPosition - Position);
            }
        }
    }
    private void RaiseChoiceSelectEvent(string Id) {
        NotificationEvent CE = new NotificationEvent("Selection");
        CE["Selection"] = "Choice";
        CE["Choice"] = Id;
        CustomEventStream.Instance.Broadcast(CE, "Logic");
        // Let other components know that we can't be reselected.
        OnOutofSight();
        // Only the click confirmation yup plays the confirm sound; any choice id plays the cancel
        // sound.
        if (Id == "yup") {
            PlayAudio(confirmSound, false);
        } else {
            PlayAudio(cancelSound, false);
        }
    }
    private void RaiseFilledEvent() {
        NotificationEvent CE = new NotificationEvent("Cursor");
        CE["Cursor"] = "Filled";
        CustomEventStream.Instance.Broadcast(CE, "Logic");
        // Once this is set, Update no longer turns Selecting on for this fill.
        EmittedFilledEvent = true;
        ObjectAnimator.SetTrigger("blip");
    }
    public void OnFilled() {
        if (UseGearShift) {
            // Unparenting keeps the cursor's world position but stops it following its parent
            // while gear-shift moves it.
            ObjectTransform.parent = null;
        }
        var TargetEnqueuedCE = new NotificationEvent("Cursor");
        TargetEnqueuedCE["Cursor"] = "Filled";
        // Must be recorded before selection starts, as every distance in Update is taken from it.
        Origin = Position;
        Raise(TargetEnqueuedCE, "Logic");
    }
    public void OnEmpty() {
        Transform ObjTransform = ObjectTransform;
        if (UseGearShift) {
            // Restores the parent and local pose captured in OnStart, undoing the detach done in
            // OnFilled.
            ObjTransform.parent = InitialParent;
        }
        ObjTransform.localPosition = initialVector3;
        ObjTransform.localRotation = Quaternion.identity;
        ObjectAnimator.ResetTrigger("tap");
    }
    private void OnChoiceSpawned(KeyValuePair<string, GameObject> choice) {
        choices.Add(choice.Value.transform);
        IdFromChoices[choice.Value.transform] = choice.Key;
    }
    protected override void OnStart() {
        // WorldSpaceLookPosition and OnEmpty rely on these two values captured here.
        initialVector3 = ObjectTransform.localPosition;
        initialParent = transform.parent;
    }
    protected override void OnAwake() {
    }
    protected override void OnDisable() {
        base.OnDisable();
        Clear();
    }
    public void LogicEventHandler(CustomEvent logicEvent) {
        if (logicEvent.ContainsKey("Action") && logicEvent["Action"].Equals("Fill")) {
            Filled = true;
        }
        if (logicEvent.ContainsKey("Action") && logicEvent["Action"].Equals("Empty")) {
            Filled = false;
            RaiseCancelChoiceEvent();
        }
        // While the object is inactive, notifications are ignored, but Fill and Empty above still
        // apply.
        if (gameObject.activeInHierarchy) {
            if (logicEvent.Contains(new string[] {
                "Notification"
            })) {
                var notification = logicEvent.Get<string>("Notification");
                switch (notification) {
                case "DisableCursor":
                    OnOutofSight();
                    gameObject.SetActive(false);
                    break;
                case "UIDeselect":
                    // Play a deselect sound
                    PlayAudio(deselectSound, false);
                    break;
                case "UICancel":
                    //play a cancel sound
                    PlayAudio(cancelSound, false);
                    break;
                case "UIConfirm":
                    //play a confirm sound
                    PlayAudio(confirmSound, false);
                    break;
                case "UIBeginFill":
                    //play a fill sound
                    PlayAudio(fillingSound, true);
                    break;
                case "UIEndFill":
                    // Stop a fill sound
                    StopAudio();
                    break;
                }
            }
        }
    }
    private void RaiseCancelChoiceEvent() {
        var cancel = new NotificationEvent("CancelChoice");
        CustomEventStream.SBroadcast(cancel, "Logic");
    }
    protected override IEnumerable<Channel> Channels {
        get {
            return new Channel[] {
                new Channel(LogicEventHandler, "Logic")
            };
        }
    }
    private void PlayAudio(AudioClip clip, bool loop) {
        if (loop) {
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().clip = clip;
            GetComponent<AudioSource>().Play();
        } else {
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
    private void StopAudio() {
        // Stops only when the source's clip is the fill sound, matched by name; one-shot sounds
        // never set the clip.
        if (GetComponent<AudioSource>().clip != null && GetComponent<AudioSource>().clip.name == fillingSound.name) {
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = null;
        }
    }
    private void RaiseUINotification(string s) {
        NotificationEvent ne = new NotificationEvent(s);
        CustomEventStream.Instance.Broadcast(ne, "Logic");
    }
}
