/*
 * Casts a ray each frame from this object's position along its forward axis, against the UI layer
 * only. When the object hit changes, it plays a highlight sound and raises a Target event on Logic
 * carrying the new object and the hit info. Leaving an object reports how long it was hovered to
 * the analysis manager, under a mapped name. The duration is measured from the entry time stored
 * when that object was first hit.
 */
using System;
using System.Linq;
using Norlanor.Framework;
using UnityEngine;
public class Crosshair : LogicSpeaker {
    public float Distance = 100f;
    public int layerMask;
    public float PointerDistance = 10f;
    public string bannedNames = "Back";
    private GameObject previousTarget;
    private Transform CrosshairTransform;
    public AudioClip highlightSound;
    public AudioSource source;
    private float timeEnter;
    public AudioSource Source {
        get {
            // Falls back to the AudioSource on this object when none is assigned.
            if (!source) {
                source = gameObject.GetComponent<AudioSource>();
            }
            return source;
        }
    }
    public GameObject CurrentTarget {
        get {
            Ray ray;
            RaycastHit hitInfo;
            ray = new Ray(CrosshairTransform.position, CrosshairTransform.forward);
            // The raycast's bool result is ignored; a miss leaves hitInfo at its default with a
            // null collider, so null is returned.
            Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layerMask);
            return (hitInfo.collider != null) ? hitInfo.collider.gameObject : null;
        }
    }
    private void current(out RaycastHit hitPoint, out GameObject currentTarget) {
        Ray ray;
        RaycastHit hitInfo;
        hitInfo = new RaycastHit();
        ray = new Ray(CrosshairTransform.position, CrosshairTransform.forward);
        Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layerMask);
        hitPoint = hitInfo;
        currentTarget = (hitInfo.collider != null) ? hitInfo.collider.gameObject : null;
    }
    private void Start() {
        // Replaces any inspector mask with one holding only the UI layer's bit.
        layerMask = 1 << LayerMask.NameToLayer("UI");
        CrosshairTransform = transform;
        // Publishes the initial target without a sound.
        CheckTarget(false);
    }
    private void CheckTarget(bool PlaySound = true) {
        RaycastHit hit;
        GameObject selectObj;
        current(out hit, out selectObj);
        if (selectObj != previousTarget) {
            // Contains is a substring test on bannedNames, so a name equal to Back, or a part of
            // it, plays no sound.
            if (selectObj && PlaySound && !bannedNames.Contains(selectObj.name)) {
                Source.PlayOneShot(highlightSound);
            }
            // Raised before previousTarget is updated, so the event can still report the old
            // target's hover time.
            RaiseTargetEvent(selectObj, hit);
            previousTarget = selectObj;
        }
    }
    private void Update() {
        CheckTarget(true);
    }
    private void RaiseTargetEvent(GameObject obj, RaycastHit hit) {
        CustomEvent Target = new NotificationEvent("Target");
        Target["Target"] = obj;
        Target["HitInfo"] = hit;
        AsyncRaiseLogicEvent(Target, "Logic");
        // On leaving a target, the hover time of the previous target is reported.
        if (previousTarget != null) {
            ReportDuration(previousTarget.name);
        }
        if (obj != null) {
            timeEnter = Time.realtimeSinceStartup;
        }
    }
    /// <summary>
    /// Unmapped names return Unknown, which ReportDuration skips.
    /// </summary>
    private string ChooseAnalyticName(string selectedName) {
        switch (selectedName) {
        case "ls_sign__MESH1":
            return "play_button_hover";
        case "ls_signTutorial__FAB":
            return "tutorial_menu_button_hover";
        case "HSScroll":
            return "hsscroll_hover";
        default:
            return "Unknown";
        }
    }
    public void ReportDuration(string rawObjectName) {
        string objectName = ChooseAnalyticName(rawObjectName);
        if (objectName != "Unknown") {
            AM.AnalysisManager.ReportDesign(new AM.AnalysisEvent(objectName) {
                Value = Time.realtimeSinceStartup - timeEnter
            });
            // Clears the entry time once it has been reported.
            timeEnter = float.NegativeInfinity;
        }
    }
}
