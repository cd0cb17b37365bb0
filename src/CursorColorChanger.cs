/*
 * Colors every listed cursor sprite from Logic events. Fill and ColorChangeRequest actions apply
 * the color carried under ColorKey. Empty actions, and Target notifications with no target,
 * restore the first renderer's starting color. On Awake, the inspector colors are copied into
 * static fields so other code can read them without a reference.
 */
using System;
using System.Collections.Generic;
using Norlanor.Framework;
using UnityEngine;
public class CursorColorChanger : Norlanor.Framework.Base {
    /// <summary>
    /// Overwritten by each instance's Awake, so with several instances the last one to wake wins.
    /// </summary>
    public static Color StaticApproveColor;
    public static Color StaticDisapproveColor;
    public static Color StaticNeutralColor;
    public List<SpriteRenderer> CursorRenderers;
    public Color ApproveColor = new Color32(84, 255, 00, 206);
    public Color DisapproveColor = new Color32(255, 52, 31, 160);
    public Color NeutralColor = new Color32(255, 255, 255, 130);
    private Color defaultColor;
    public const string ColorKey = "Color";
    public const string ColorChangeRequestKey = "ColorChangeRequest";
    protected override IEnumerable<Norlanor.Framework.Base.Channel> Channels {
        get {
            return new Norlanor.Framework.Base.Channel[] {
                new Norlanor.Framework.Base.Channel("Logic", LogicEventHandler)
            };
        }
    }
    /// <summary>
    /// Uses ColorChangeRequestKey and ColorKey, the same keys the handler's last branch checks
    /// before applying the color.
    /// </summary>
    public static CustomEvent GetColorChangeRequestEvent(Color c) {
        var ev = new ActionEvent(ColorChangeRequestKey);
        ev[ColorKey] = c;
        return ev;
    }
    protected override void OnStart() {
    }
    protected override void OnAwake() {
        if (CursorRenderers.Count > 0) {
            // The first renderer's starting color is the one restored on reset; with an empty list
            // it stays the default Color.
            defaultColor = CursorRenderers[0].color;
        }
        StaticApproveColor = ApproveColor;
        StaticDisapproveColor = DisapproveColor;
        StaticNeutralColor = NeutralColor;
    }
    private void SetColor(Color c) {
        for (int a = 0, n = CursorRenderers.Count; a < n; a++) {
            CursorRenderers[a].color = c;
        }
    }
    private void LogicEventHandler(CustomEvent logicEvent) {
        if (logicEvent.ContainsKey("Action") && logicEvent["Action"].Equals("Fill")) {
            var c = (Color)logicEvent[ColorKey];
            SetColor(c);
        }
        // && binds tighter than ||, so this resets on an Empty action or on a Target notification
        // whose target is null.
        if (logicEvent.ContainsKey("Action") && logicEvent["Action"].Equals("Empty") || (logicEvent.Contains("Notification","Target") && logicEvent["Target"] == null)) {
            SetColor(defaultColor);
        }
        if (logicEvent.ContainsKey("Action") && logicEvent["Action"].Equals(ColorChangeRequestKey) && logicEvent.ContainsKey(ColorKey)) {
            var c = (Color)logicEvent[ColorKey];
            SetColor(c);
        }
    }
}
