/*
 * Tests for the gaze, cursor, head-tracking and VR-toggle scripts, run in the World test host.
 * Each test builds objects with Make, often setting fields in the setup callback before the first
 * step. It then advances the engine with EngineHost.Step or Run and feeds simulated input through
 * Input (keys, axes, gyro, touches). Results are read back from events collected by Listen on a
 * channel, or from transforms, renderer alphas, material floats, animator triggers and played
 * one-shots. Send puts events on a channel directly, so a test can play the part of the crosshair
 * or the score system.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Image = UnityEngine.UI.Image;

public class GazeTests : World
{
    /// <summary>
    /// Unity's built-in UI layer number. In the first test, the wall at z = 3 on the default layer
    /// neither blocks the sign behind it nor becomes a target.
    /// </summary>
    const int UI = 5;

    /// <summary>
    /// Keeps only the "Target" notifications and returns their payloads in arrival order, nulls
    /// included. A test can then assert the whole sequence of targets, not just the last one.
    /// </summary>
    static List<object> Targets(List<CustomEvent> logic)
    {
        return logic.Where(e => (string)e["Notification"] == "Target").Select(e => e["Target"]).ToList();
    }

    /// <summary>
    /// Builds a Target notification by hand so tests can drive targeted objects without a
    /// crosshair; passing null means nothing is targeted.
    /// </summary>
    static CustomEvent Target(GameObject target) { return new NotificationEvent("Target") { ["Target"] = target }; }

    /// <summary>
    /// Rotations leave float error, so vectors are compared within 0.001 instead of by exact
    /// equality.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.001f; }

    [Fact]
    public void Crosshair_sends_Target_with_the_ui_object_it_looks_at_and_null_when_it_looks_away()
    {
        // Listening starts before anything is made, so a Target sent during the first frames is
        // not missed.
        List<CustomEvent> logic = Listen("Logic");
        Make<BoxCollider>("wall", c => c.transform.position = new Vector3(0, 0, 3));
        var sign = Make<BoxCollider>("sign", c => { c.gameObject.layer = UI; c.gameObject.AddComponent<MeshRenderer>(); c.transform.position = new Vector3(0, 0, 5); });
        sign.gameObject.AddComponent<OutlineControl>();
        Crosshair crosshair = Make<Crosshair>("crosshair");
        crosshair.gameObject.AddComponent<AudioSource>();

        // After two steps exactly one Target is expected, so the crosshair reports an object once
        // and does not repeat it while it stays in view.
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal(new object[] { sign.gameObject }, Targets(logic));
        // The outline power goes to 0.005 while the sign is targeted and back to 0 when the gaze
        // leaves it (asserted below).
        Assert.Equal(0.005f, sign.GetComponent<MeshRenderer>().material.GetFloat("_OutlinePower"));

        // A 90 degree yaw turns the crosshair to look along +x, past both boxes, which yields the
        // null Target.
        crosshair.transform.rotation = Quaternion.Euler(0, 90, 0);
        EngineHost.Step();
        Assert.Equal(new object[] { sign.gameObject, null }, Targets(logic));
        Assert.Equal(0f, sign.GetComponent<MeshRenderer>().material.GetFloat("_OutlinePower"));
    }

    [Fact]
    public void Crosshair_plays_the_highlight_sound_on_a_new_target_but_not_at_start_nor_for_banned_names()
    {
        var sign = Make<BoxCollider>("sign", c => { c.gameObject.layer = UI; c.transform.position = new Vector3(0, 0, 5); });
        Make<BoxCollider>("Back", c => { c.gameObject.layer = UI; c.transform.position = new Vector3(5, 0, 0); });
        AudioClip highlight = AudioClip.Create("highlight", 100, 1, 1000, false);
        Crosshair crosshair = Make<Crosshair>("crosshair", c => c.highlightSound = highlight);
        AudioSource source = crosshair.gameObject.AddComponent<AudioSource>();
        EngineHost.Step();
        // The sign is already in view at start, but acquiring it then plays nothing.
        Assert.Empty(source.OneShotsPlayed);

        // Turning to +x faces "Back", a UI-layer box whose name keeps it silent; turning back
        // re-acquires the sign, which gives the one and only highlight shot.
        crosshair.transform.rotation = Quaternion.Euler(0, 90, 0);
        EngineHost.Step();
        crosshair.transform.rotation = Quaternion.identity;
        EngineHost.Step();
        Assert.Equal(new[] { highlight }, source.OneShotsPlayed);
    }

    [Fact]
    public void Targeted_objects_grow_fade_in_blrup_and_bloop()
    {
        AudioClip blrup = AudioClip.Create("blrup", 100, 1, 1000, false);
        var grow = Make<GrowOnSelection>("grow");
        var fade = Make<LookFadeObject>("fade", f => { Make<UnityEngine.CanvasRenderer>("panel", null, f.transform); Make<UnityEngine.CanvasRenderer>("label", null, f.transform); });
        var blrupper = Make<BlrupOnTargetted>("blrup", b => { b.blrupSound = blrup; b.gameObject.AddComponent<Animator>(); b.gameObject.AddComponent<AudioSource>(); });
        var bloop = Make<BloopTheIcon>("icon", b => { b.eventName = "Coins"; b.animationName = "bloop"; b.gameObject.AddComponent<Animator>(); });
        CanvasRenderer panel = fade.GetComponentInChildren<CanvasRenderer>(), label = fade.transform.GetChild(1).GetComponent<CanvasRenderer>();
        // Both renderers start fully transparent so that the fade-in can be measured.
        panel.SetAlpha(0);
        label.SetAlpha(0);
        EngineHost.Step();

        Send("Logic", Target(fade.gameObject));
        EngineHost.Run(0.5f);
        // Half a second of being targeted is enough for both children to reach full alpha.
        Assert.Equal((1f, 1f), (panel.GetAlpha(), label.GetAlpha()));
        Assert.Equal(0.001f, grow.transform.localScale.x, 6);

        Send("Logic", Target(grow.gameObject));
        // Targeting is checked without running any frames: the scale jumps at once from 0.001 to
        // 0.0015.
        Assert.Equal(0.0015f, grow.transform.localScale.x, 6);
        EngineHost.Run(0.5f);
        // Targeting another object fades the panel and label back to zero within another half
        // second.
        Assert.Equal((0f, 0f), (panel.GetAlpha(), label.GetAlpha()));

        Send("Logic", Target(blrupper.gameObject));
        Send("Logic", new NotificationEvent("Score") { ["Coins"] = 1 });
        // Once the target moves on, the grown object is back at 0.001, again with no frames run.
        Assert.Equal(0.001f, grow.transform.localScale.x, 6);
        Assert.True(blrupper.GetComponent<Animator>().IsTriggerSet("blrup"));
        Assert.Equal(new[] { blrup }, blrupper.GetComponent<AudioSource>().OneShotsPlayed);
        // The icon listens for the "Coins" key named in its eventName, so the Score event alone
        // sets its bloop trigger.
        Assert.True(bloop.GetComponent<Animator>().IsTriggerSet("bloop"));
    }

    [Fact]
    public void Billboard_turns_to_face_the_main_camera()
    {
        Make<Camera>("camera", c => { c.gameObject.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -10); });
        var board = Make<Billboard>("board", b => b.transform.position = new Vector3(10, 0, -10));
        EngineHost.Step();
        // The board at (10,0,-10) and the camera at (0,0,-10) give a board-to-camera direction of
        // -x, which is Vector3.left.
        Assert.True(Near(Vector3.left, board.transform.forward));
    }

    [Fact]
    public void Clicks_select_through_CursorNewer_only_without_the_rose()
    {
        List<CustomEvent> ui = Listen("UIChannel");
        CursorNewer rose = Make<CursorNewer>("rose", c => c.UseRose = true);
        EngineHost.Step();
        Press(KeyCode.Mouse0);
        // With UseRose on, the click sends nothing on UIChannel; switching it off makes the same
        // click send one Select.
        Assert.Empty(ui);

        rose.UseRose = false;
        Press(KeyCode.Mouse0);
        Assert.Equal(new[] { "Select" }, ui.Select(e => (string)e["Action"]));
    }

    [Fact]
    public void Cursor_colour_follows_the_disapprover_and_resets_on_empty()
    {
        SpriteRenderer sprite = null;
        Make<CursorColorChanger>("colours", c => { sprite = c.gameObject.AddComponent<SpriteRenderer>(); sprite.color = Color.white; c.CursorRenderers.Add(sprite); });
        var disapprover = Make<CursorSelectionDisapprover>("button", d => d.DisapproveSelection = true);
        // ActiveColor maps true to the disapprove colour, false to approve and null to neutral;
        // the changer applies whatever colour the request carries.
        Send("Logic", CursorColorChanger.GetColorChangeRequestEvent(disapprover.ActiveColor));
        Assert.Equal(CursorColorChanger.StaticDisapproveColor, sprite.color);
        disapprover.DisapproveSelection = false;
        Send("Logic", CursorColorChanger.GetColorChangeRequestEvent(disapprover.ActiveColor));
        Assert.Equal(CursorColorChanger.StaticApproveColor, sprite.color);
        disapprover.DisapproveSelection = null;
        Assert.Equal(CursorColorChanger.StaticNeutralColor, disapprover.ActiveColor);

        // A null Target restores the renderer's starting colour, which here is white.
        Send("Logic", Target(null));
        Assert.Equal(Color.white, sprite.color);
    }

    [Fact]
    public void Back_button_is_reported_pressed_held_and_released()
    {
        Make<InputHandler>("input");
        EngineHost.Run(0.1f);
        // Listening begins only after the first 0.1 s, so anything reported at start-up is left
        // out of the asserted list.
        List<CustomEvent> input = Listen("InputHandler");
        Input.SetButton("Back Button", true);
        EngineHost.Run(0.1f);
        Input.SetButton("Back Button", false);
        EngineHost.Run(0.1f);
        // Holding for 0.1 s and then releasing yields each of the three notifications once, in
        // that order.
        Assert.Equal(new[] { "BackButtonPressed", "BackButtonHeld", "BackButtonReleased" }, input.Select(e => (string)e["Notification"]));
    }

    /// <summary>
    /// Builds the back-button dialogue with a draining FadeRenderer child and returns that child's
    /// material, whose alpha the tests read.
    /// </summary>
    Material Dialogue()
    {
        var dialogue = Make<ShowBackButtonDialogue>("dialogue", d =>
            Make<FadeRenderer>("panel", f => { f.drainAlpha = true; f.gameObject.AddComponent<MeshRenderer>(); }, d.transform));
        return dialogue.GetComponentInChildren<MeshRenderer>().material;
    }

    [Fact]
    public void Escape_shows_the_back_dialogue_and_a_second_press_within_two_seconds_quits()
    {
        Material panel = Dialogue();
        Assert.Equal(0f, panel.color.a);
        Press(KeyCode.Escape);
        EngineHost.Run(0.5f);
        Assert.Equal(1f, panel.color.a);
        // The first Escape only shows the panel; quitting needs the second press, which here comes
        // 0.5 s later.
        Assert.False(EngineHost.QuitRequested);
        Press(KeyCode.Escape);
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Back_dialogue_hides_after_two_seconds_and_the_next_press_only_shows_it_again()
    {
        Material panel = Dialogue();
        Press(KeyCode.Escape);
        // Waiting 2.5 s lets the panel drain back to zero. The press after that is treated as a
        // first press again, so no quit is requested.
        EngineHost.Run(2.5f);
        Assert.Equal(0f, panel.color.a);
        Press(KeyCode.Escape);
        Assert.False(EngineHost.QuitRequested);
    }

    [Fact]
    public void Head_follows_the_gyro_looking_down_when_the_phone_lies_flat_and_ahead_when_it_stands()
    {
        var head = Make<JayCamera>("head");
        EngineHost.Step();
        Assert.True(Input.gyro.enabled);
        // On its first step the head enables the gyro. With the attitude untouched it looks
        // straight down, like a phone lying flat.
        Assert.True(Near(Vector3.down, head.transform.forward));

        Input.gyro.attitude = Quaternion.Euler(90, 0, 0);
        EngineHost.Step();
        // A 90 degree pitch of the attitude, a standing phone, brings the view level, so the
        // forward vector's y is 0.
        Assert.Equal(0f, head.transform.forward.y, 3);
    }

    [Fact]
    public void Non_vr_camera_turns_with_the_gyro_unless_passive()
    {
        var camera = Make<JayCombatNonVRCamera>("camera", c => c.Passive = false);
        EngineHost.Step();
        Assert.True(Near(Vector3.down, camera.transform.forward));

        Input.gyro.attitude = Quaternion.Euler(90, 0, 0);
        EngineHost.Step();
        Vector3 standing = camera.transform.forward;
        // With the phone standing, the camera's up matches world up.
        Assert.True(Near(Vector3.up, camera.transform.up));
        camera.Passive = true;
        Input.gyro.attitude = Quaternion.identity;
        EngineHost.Step();
        // When Passive, a new gyro attitude is ignored and the camera keeps its last forward.
        Assert.True(Near(standing, camera.transform.forward));
    }

    [Fact]
    public void Vr_toggle_flips_the_mono_camera_scheme_and_keeps_it_in_player_prefs()
    {
        Sprite on = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), off = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        VRToggle vr = Make<VRToggle>("vr", t => { t.on = on; t.off = off; });
        // VROnButton false makes this toggle the mono button. Both toggles act on the shared
        // MonoCameraScheme.Instance and the MCEnabled preference.
        VRToggle mono = Make<VRToggle>("mono", t => { t.on = on; t.off = off; t.VROnButton = false; });
        EngineHost.Step();

        mono.SetVRControl();
        EngineHost.Step();
        Assert.True(MonoCameraScheme.Instance.Enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("MCEnabled"));
        // The VR button shows its off sprite while mono is enabled, and its on sprite once VR is
        // chosen again.
        Assert.Same(off, vr.GetComponent<Image>().sprite);

        vr.SetVRControl();
        EngineHost.Step();
        Assert.False(MonoCameraScheme.Instance.Enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("MCEnabled"));
        Assert.Same(on, vr.GetComponent<Image>().sprite);
    }

    [Fact]
    public void Screen_generator_clones_a_silent_right_eye_in_stereo_and_stretches_the_screen_in_mono()
    {
        MonoCameraScheme.Instance.Enabled = false;
        Transform canvas = new GameObject("canvas").transform;
        var stereo = Make<ScreenGenerator>("screen", s => { s.gameObject.AddComponent<RectTransform>(); Make<LogicSpeaker>("speaker", null, s.transform); }, canvas);
        // In stereo the generator adds a RightScreen sibling under the canvas and is then gone
        // from the scene. Only the original LogicSpeaker keeps emitting, so the clone does not
        // send events twice.
        EngineHost.Run(0.1f);
        var right = (RectTransform)canvas.GetChild(0);
        Assert.Equal("RightScreen", right.name);
        Assert.Equal(new Vector2(1, 0.5f), right.anchorMin);
        Assert.False(right.GetComponentInChildren<LogicSpeaker>().EmittionEnabled);
        Assert.True(stereo.GetComponentInChildren<LogicSpeaker>().EmittionEnabled);
        Assert.Empty(Object.FindObjectsOfType<ScreenGenerator>());
        Assert.Equal(2, canvas.childCount);

        MonoCameraScheme.Instance.Enabled = true;
        var mono = (RectTransform)Make<ScreenGenerator>("mono", s => s.gameObject.AddComponent<RectTransform>()).transform;
        EngineHost.Step();
        // In mono no clone is asserted; instead the single screen's anchors stretch over the whole
        // canvas, 0 to 1.
        Assert.Equal(Vector2.zero, mono.anchorMin);
        Assert.Equal(Vector2.one, mono.anchorMax);
    }

    [Fact]
    public void Mouse_with_alt_turns_the_simulated_head_and_pitch_stops_at_80_degrees()
    {
        var editor = Make<EditorController>("editor");
        Input.SetAxis("Mouse X", 2);
        Input.SetAxis("Mouse Y", -100);
        EngineHost.Step();
        // Without Alt the mouse axes leave the head view unchanged.
        Assert.True(Near(Vector3.forward, editor.HeadView.MultiplyVector(Vector3.forward)));

        Input.SetKey(KeyCode.LeftAlt, true);
        EngineHost.Step();
        // With Alt held, one step of Mouse X 2 gives a 10 degree yaw. Mouse Y -100 would
        // overshoot, so the pitch stops at 80 degrees.
        Assert.True(Near(Quaternion.Euler(80, 10, 0) * Vector3.forward, editor.HeadView.MultiplyVector(Vector3.forward)));
    }

    [Fact]
    public void Tracking_rig_offsets_recentres_synchronises_and_places_on_enable()
    {
        Transform space = new GameObject("space").transform;
        space.rotation = Quaternion.Euler(0, 90, 0);
        Make<OffsetTheTrackingSpace>("offset", null, space);
        var source = Make<RotationSynchronizer>("source", r => { r.group = 7; r.isSource = true; r.EmitAmplifier = Vector3.one; });
        var member = Make<RotationSynchronizer>("member", r => { r.group = 7; r.ReceiveFilter = Vector3.up; });
        source.transform.rotation = Quaternion.Euler(0, 30, 0);
        member.transform.rotation = Quaternion.Euler(10, 0, 0);
        var net = Make<SwitchRotationOnClick>("net", n => Make<Sensor>("sensor", s => s.transform.localRotation = Quaternion.Euler(0, 40, 0), n.transform));
        EngineHost.Step();
        Assert.True(Near(new Vector3(-3, 0, 0), space.localPosition));
        // The member shares group 7 with the source, but its ReceiveFilter of up takes only the
        // source's 30 degree yaw and keeps its own 10 degree pitch.
        Assert.True(Near(new Vector3(10, 30, 0), member.transform.eulerAngles));

        Input.SetTouches(new Touch { phase = TouchPhase.Began });
        EngineHost.Step();
        // A touch that begins turns the net by -40 degrees of yaw, the opposite of its sensor
        // child's local 40 degrees.
        Assert.True(Near(Quaternion.Euler(0, -40, 0) * Vector3.forward, net.transform.forward));

        Transform head = new GameObject("head").transform;
        head.position = new Vector3(1, 2, 3);
        var body = Make<BeAtTransformOnEnable>("body", b => { b.head = head; b.Backwards = true; b.transform.rotation = Quaternion.Euler(0, 180, 0); });
        // The body is placed when it is enabled inside Make, with no step needed. With Backwards
        // set, its 180 degree yaw ends facing +z.
        Assert.Equal(head.position, body.transform.position);
        Assert.True(Near(Vector3.forward, body.transform.forward));
    }

    [Fact]
    public void Touch_helpers_drag_snap_back_and_march_the_camera_while_held()
    {
        var drag = Make<GearTouchControl>("drag");
        var snap = Make<ResetToZeroOnTap>("snap", r => r.transform.localPosition = new Vector3(1, 2, 3));
        Camera eye = null;
        // Three cameras are made; eye ends up as the last one, and the floor is given that one to
        // move.
        for (int i = 0; i < 3; i++) eye = Make<Camera>("eye" + i);
        Make<ForwardOnClick>("floor", f => { f.camera = eye.gameObject; f.gameObject.AddComponent<BoxCollider>(); f.transform.position = new Vector3(0, 0, 50); });
        EngineHost.Step();
        snap.transform.localPosition = Vector3.zero;
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.SetAxis("Mouse X", 0.25f);

        Input.SetKey(KeyCode.Mouse0, true);
        EngineHost.Run(0.05f);
        Input.SetKey(KeyCode.Mouse0, false);
        EngineHost.Run(0.05f);
        // A Mouse X of 0.25 held across the 0.05 s press moves the drag object to x = 0.75.
        Assert.Equal(0.75f, drag.transform.localPosition.x, 4);
        // The tap restores the local position the snap object had at start, (1,2,3), after the
        // test zeroed it.
        Assert.Equal(new Vector3(1, 2, 3), snap.transform.localPosition);
        float marched = eye.transform.position.z;
        Assert.True(marched > 1);
        EngineHost.Run(0.1f);
        // The camera moves forward only while the button is held; after release its z stays fixed.
        Assert.Equal(marched, eye.transform.position.z);
    }

    [Fact]
    public void Dive_gui_anchors_to_its_eyes_half_of_the_view()
    {
        Camera eye = Make<Camera>("eye");
        var left = Make<DiveGUI>("left", d => { d.camera = eye; d.PercentFromRight = 0.5f; d.PercentFromBottom = 0.5f; });
        var right = Make<DiveGUI>("right", d => { d.camera = eye; d.PercentFromRight = 0.5f; d.PercentFromBottom = 0.5f; d.isRightCamera = true; });
        EngineHost.Step();
        // With both percentages at 0.5, the left element sits at the centre of the left half of
        // the viewport (x 0.25) and the right one at the centre of the right half (x 0.75).
        Assert.Equal(0.25f, eye.WorldToViewportPoint(left.transform.position).x, 3);
        Assert.Equal(0.75f, eye.WorldToViewportPoint(right.transform.position).x, 3);
    }
}
