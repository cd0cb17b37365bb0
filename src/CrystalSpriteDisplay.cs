/*
 * On each UpdateGUIJewels notification, adds the gain to the saved jewel count straight away, then
 * animates the text toward the new total. After a delay, a coroutine counts the text up from the
 * old total to the new one. A duration curve makes small gains finish quickly and large ones
 * approach MaxDuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;
using UnityEngine;
/// <summary>
/// Adds newly reported jewels to the save, then counts the jewel text up from the total before
/// them.
/// </summary>
public class CrystalSpriteDisplay : MonoBehaviour {
    /// <summary>
    /// Shapes the duration curve together with MaxDuration.
    /// </summary>
    private float CurveMultiplier = 50;
    public float MaxDuration = 3;
    public float DelayTime = 1;
    [Range(-3f, 3f)]
    public float PitchMax = 2;
    private TextMesh text;
    private int scrollTime;
    private void Start() {
        text = GetComponent<TextMesh>();
        text.text = PlayerData.GetJewelCount().ToString();
        CustomEventStream.Instance.Subscribe(EventHandler, "Logic", true);
    }
    private void EventHandler(CustomEvent logicEvent) {
        string Type = (string)logicEvent["Type"];
        switch (Type) {
        case "Notification":
            HandleNotification(logicEvent);
            break;
        }
    }
    private void HandleNotification(CustomEvent logicEvent) {
        string notification = (string)logicEvent["Notification"];
        switch (notification) {
        case "UpdateGUIJewels":
            HandleSetCoins(logicEvent);
            break;
        }
    }
    private void HandleSetCoins(CustomEvent logicEvent) {
        int JewelsGained = (int)logicEvent["UpdateGUIJewels"];
        if (JewelsGained != 0) {
            // With the defaults 50 and 3, one jewel gives -50 / (1 + 15.67) + 3 = 0 seconds, ten
            // give about 1.05, and the result rises toward 3 as the gain grows.
            float TimeForLerp = -CurveMultiplier / (JewelsGained - (1 - CurveMultiplier / MaxDuration)) + MaxDuration;
            PlayerData.AddToJewelCount(JewelsGained);
            // The save already holds the new total here, so TextCount derives the old total by
            // subtracting the gain.
            StartCoroutine(TextCount(0, JewelsGained, DelayTime, TimeForLerp));
        }
    }
    private IEnumerator TextCount(int from, int to, float Delay, float time) {
        float currentTime = 0;
        int current = from;
        // Shows the total from before the gain during the delay.
        text.text = (PlayerData.GetJewelCount() - to + current).ToString();
        yield return new WaitForSeconds(Delay);
        // Only counts up; a negative gain skips the loop, having been added to the save already.
        while (current < to) {
            currentTime += Time.deltaTime;
            // Once currentTime reaches time, the divisor equals currentTime and the factor is 1. A
            // zero duration, as for a single jewel, finishes on the first frame.
            current = (int)Mathf.Lerp(0, to, currentTime / Mathf.Max(currentTime, time));
            text.text = (PlayerData.GetJewelCount() - to + current).ToString();
            yield return null;
        }
        // Ends on the exact saved count, whatever rounding the cast left.
        text.text = PlayerData.GetJewelCount().ToString();
    }
    private void Update() {
    }
}
