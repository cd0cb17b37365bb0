/*
 * On a CharacterPurchaseDenied notification from CharacterNotificationsStream, writes the missing
 * spark count into the rich-text TextMesh and shows it through the child FadeRenderer for FadeTime
 * plus TimeOnScreen before the fade-out call. The handler and the coroutine share the elapsedTime
 * field, which lets a new denial extend a display that is already running.
 */
using Norlanor.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissingSparksNotificationDisplay : Base {
    private FadeRenderer fader;
    private TextMesh tm;
    private float elapsedTime;

    public float FadeTime = 0.05f;
    public float TimeOnScreen = 0.5f;

    protected override void OnStart() {
        fader = GetComponentInChildren<FadeRenderer>();
        tm = GetComponentInChildren<TextMesh>();
        tm.richText = true;
        fader.SetAlpha(0f);
    }

    protected override void OnAwake() {
    }

    protected override IEnumerable<Channel> Channels {
        get {
            return new Channel[] { new Channel("CharacterNotificationsStream", HandleCharacterSelectionDenied) };
        }
    }

    private void HandleCharacterSelectionDenied(CustomEvent ce) {
        if (ce.ContainsKey("Notification") && ce["Notification"].Equals("CharacterPurchaseDenied")) {
            int cost = (int)ce["Cost"];
            int bank = (int)ce["Bank"];
            // With Cost 50 and Bank 35 the shown count is 15.
            int missing = cost - bank;
            ChangeTextMeshCoinCountText(missing);
            // Starts the display only when the timer is idle. The reset below extends a running
            // display, whose coroutine counts on this timer.
            if (elapsedTime <= 0f) {
                StartCoroutine("ShowMissingSparks");
            }
            elapsedTime = 0f;
        }
    }

    private void ChangeTextMeshCoinCountText(int missing) {
        string text = tm.text;
        // Replaces the text between the first '>' and the first "</", so "Need <b>0</b> more"
        // becomes "Need <b>15</b> more". The text needs at least one "</", and anything from a
        // second one onward is dropped.
        string[] closingSplit = text.Split(new string[] { "</" }, StringSplitOptions.None);
        string[] openingSplit = closingSplit[0].Split('>');
        string newText = openingSplit[0] + ">" + missing.ToString() + "</" + closingSplit[1];
        tm.text = newText;
    }

    private IEnumerator ShowMissingSparks() {
        elapsedTime = 0f;
        fader.Fade(FadeTime, 1f, 0f);
        float totalTime = FadeTime + TimeOnScreen;
        // With the defaults this loop lasts 0.55 s of frame time before the fade-out call.
        while (elapsedTime < totalTime) {
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        elapsedTime = 0f;
        fader.Fade(FadeTime * 1.5f, 0f, 0f);
        yield return null;
    }
}
