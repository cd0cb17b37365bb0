/*
 * Drives menu components through a registered main-menu scene or through standalone objects. Gaze
 * is simulated either by turning a camera with Look or by sending Target notifications on the
 * Logic channel, and clicks by Press. Obj fills components on an inactive GameObject before
 * activating it, so their startup code sees the filled fields. MainMenu must run before Look,
 * because it assigns eye and cursor inside the scene builder that LoadScene(2) calls. Other tests
 * cover high-score storage and paging, scroll and fade animations, level locking, menu music,
 * analytics logs and stored level choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenusTests : World
{
    /// <summary>
    /// Records the OnChoiceMade messages a selectable sends, in order, so the answers can be
    /// compared.
    /// </summary>
    class ChoiceProbe : MonoBehaviour
    {
        public readonly List<string> Choices = new List<string>();
        void OnChoiceMade(string choice) { Choices.Add(choice); }
    }

    /// <summary>A GameObject as a scene holds it: its components get their fields before it wakes.</summary>
    static GameObject Obj(string name, Action<GameObject> fill = null, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Adding components to an inactive object defers their Awake and OnEnable until
        // SetActive(true), which runs after fill.
        go.SetActive(false);
        // Passing false keeps the child's local values, so positions set in fill are relative to
        // the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        fill?.Invoke(go);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Short silent clips; only their identity matters, through OneShotsPlayed.
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 100, 1, 44100, false); }

    /// <summary>
    /// Set by the MainMenu scene builder, and null until MainMenu has loaded.
    /// </summary>
    Transform eye, cursor;

    /// <summary>
    /// Loads the main menu (scene 2) as it is joined: the camera with its crosshair, the gaze cursor, the screen
    /// cover whose fade listener answers a FadeOut on "Fade", and the level loader that an event trigger calls with
    /// the Destination of the "Start" on "LevelLoader". Then the buttons.
    /// </summary>
    GameObject MainMenu(Action<GameObject> button = null, bool rose = false)
    {
        // Stays null when no button action is given.
        GameObject made = null;
        EngineHost.RegisterScene("MainMenu", () =>
        {
            eye = Obj("Camera", g => { g.tag = "MainCamera"; g.AddComponent<Camera>(); g.AddComponent<AudioSource>(); g.AddComponent<Crosshair>(); }).transform;
            // The cursor is a child of the camera, 2 units in front, so it turns with the gaze.
            cursor = Obj("Cursor", g =>
            {
                g.transform.localPosition = new Vector3(0, 0, 2);
                g.AddComponent<Animator>();
                g.AddComponent<SpriteRenderer>();
                g.AddComponent<CursorNewer>().UseRose = rose;
                g.AddComponent<CursorColorChanger>().CursorRenderers.Add(g.GetComponent<SpriteRenderer>());
            }, eye).transform;
            Obj("Cover", g => { g.AddComponent<MeshRenderer>(); g.AddComponent<FadeRenderer>().drainAlpha = true; g.AddComponent<FadeStartListener>(); });
            // The event trigger calls LevelLoader.Load with the event's Destination when a "Start"
            // action arrives on the LevelLoader channel.
            Obj("Loader", g =>
            {
                g.AddComponent<LevelLoader>().Levels = new List<string> { "MainMenu" };
                var trigger = g.AddComponent<Norlanor.Framework.GeneralCustomEventTrigger>();
                trigger.TriggerChannel = "LevelLoader"; trigger.TriggerKey = "Action"; trigger.TriggerValue = "Start";
                trigger.MethodName = "Load"; trigger.ArgumentKey = "Destination";
            });
            if (button != null)
                made = Obj("ls_sign__MESH1", g =>
                {
                    g.layer = LayerMask.NameToLayer("UI");
                    g.transform.position = new Vector3(0, 0, 5);
                    g.AddComponent<BoxCollider>();
                    g.AddComponent<AudioSource>();
                    button(g);
                });
        });
        // Loading index 2 runs the registered builder, and one Step lets the new objects start.
        EngineHost.LoadScene(2);
        EngineHost.Step();
        return made;
    }

    /// <summary>Turns the head so the crosshair's ray meets the object, or looks away from everything.</summary>
    void Look(GameObject at)
    {
        // Vector3.back faces away from all the menu objects, which sit at positive z, so the ray
        // meets nothing.
        eye.rotation = Quaternion.LookRotation(at != null ? at.transform.position - eye.position : Vector3.back);
        EngineHost.Step();
    }

    /// <summary>What the crosshair sends for the object it finds.</summary>
    static void Target(GameObject go)
    {
        var e = new NotificationEvent("Target");
        e["Target"] = go;
        Send("Logic", e);
    }

    static List<string> Opts(string first) { return new List<string> { first }; }

    // ---- start flight, start tutorial ----

    [Fact]
    public void Start_button_stores_the_default_character_and_fades_into_gameplay()
    {
        List<CustomEvent> fade = Listen("Fade");
        // SelectStart's only option is "Yup", so the approved selection picks it.
        GameObject button = MainMenu(g => { g.AddComponent<CursorSelectable>(); g.AddComponent<SelectStart>().Options = Opts("Yup"); });

        Look(button);
        Press(KeyCode.Mouse0);
        Assert.Equal("LamperOriginal", PersistantData.Get<string>("Character"));
        Assert.Contains("Log: Design event flight_session_start:current_character:LamperOriginal = 0", Logs);
        // Exactly one FadeOut is sent, and its Destination is "GamePlay".
        Assert.Equal("GamePlay", fade.Single(e => (string)e["Action"] == "FadeOut")["Destination"]);
        // The level change waits for the fade: the scene is still MainMenu at 0.9 s and Gameplay
        // by 1.1 s.
        EngineHost.Run(0.9f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        EngineHost.Run(0.2f);
        Assert.Equal("Gameplay", Application.loadedLevelName);
    }

    [Fact]
    public void Tutorial_button_fades_into_the_tutorial()
    {
        GameObject button = MainMenu(g => { g.AddComponent<CursorSelectable>(); g.AddComponent<SelectTutorial>().Options = Opts("YUP"); });
        Look(button);
        Press(KeyCode.Mouse0);
        EngineHost.Run(1.1f);
        Assert.Equal("Tutorial", Application.loadedLevelName);
    }

    // ---- hover and confirm ----

    [Fact]
    public void Selectable_answers_a_filled_gaze_with_yup_or_nope_as_its_disapprover_says()
    {
        AudioClip hover = Clip("hover");
        GameObject button = MainMenu(g =>
        {
            // The disapprover starts out disapproving, so the cursor shows the disapprove colour
            // and a click answers "Nope".
            g.AddComponent<CursorSelectionDisapprover>();
            g.AddComponent<ChoiceProbe>();
            g.AddComponent<CursorSelectable>().HoverSound = hover;
        });
        var choices = button.GetComponent<ChoiceProbe>().Choices;
        var cursorColor = cursor.GetComponent<SpriteRenderer>();

        Look(button);
        Assert.Equal(CursorColorChanger.StaticDisapproveColor, cursorColor.color);
        Press(KeyCode.Mouse0);
        Assert.Equal(new[] { "Nope" }, choices);

        // A caller in the game (ContinueFillSpeaker, SelectVideo...) approves the selection.
        button.GetComponent<CursorSelectionDisapprover>().DisapproveSelection = false;
        // Looking away and back makes a fresh hover, which picks up the changed approval.
        Look(null);
        Look(button);
        Assert.Equal(CursorColorChanger.StaticApproveColor, cursorColor.color);
        Press(KeyCode.Mouse0);
        Assert.Equal(new[] { "Nope", "Yup" }, choices);
        // The hover sound plays once per hover, and the confirm log appears for both clicks, the
        // "Nope" one included.
        Assert.Equal(new[] { hover, hover }, button.GetComponent<AudioSource>().OneShotsPlayed);
        Assert.Equal(2, Logs.Count(l => l == "Log: Design event play_button_confirm = 0"));

        // A click with nothing under the gaze adds no choice.
        Look(null);
        Press(KeyCode.Mouse0);
        Assert.Equal(2, choices.Count);
    }

    [Fact]
    public void Selectable_set_to_approve_at_start_answers_yup_through_its_disapprover()
    {
        GameObject button = MainMenu(g =>
        {
            g.AddComponent<CursorSelectionDisapprover>();
            g.AddComponent<ChoiceProbe>();
            // InitialApproveState makes the first hover approved without touching the disapprover.
            g.AddComponent<CursorSelectable>().InitialApproveState = true;
        });
        Look(button);
        Assert.Equal(CursorColorChanger.StaticApproveColor, cursor.GetComponent<SpriteRenderer>().color);
        Press(KeyCode.Mouse0);
        Assert.Equal(new[] { "Yup" }, button.GetComponent<ChoiceProbe>().Choices);
    }

    /// <summary>A rose button: two bars, a Yup (on the UI layer, with a sound) and a Nope; out of bounds it plays away.</summary>
    GameObject RoseButton(AudioClip away, AudioClip yes, Action<GameObject> button = null)
    {
        GameObject bar, yup, nope;
        using (EngineHost.Assets())
        {
            // The Yup choice is on the UI layer with a collider so the gaze can hit it. Nope has
            // no collider.
            yup = Obj("Yup", g => { g.layer = LayerMask.NameToLayer("UI"); g.AddComponent<BoxCollider>(); g.AddComponent<RoseChoice>(); });
            nope = Obj("Nope", g => g.AddComponent<RoseChoice>());
            bar = Obj("Bar");
            Transform end = Obj("End", null, bar.transform).transform;
            // The bar's End child one unit up is the arm's DestTrans, matching BarLength 1.
            end.localPosition = Vector3.up;
            bar.AddComponent<SelectionRoseArm>().DestTrans = end;
        }
        return MainMenu(g =>
        {
            var selectable = g.AddComponent<CursorSelectable>();
            selectable.RoseBarPrefab = bar;
            selectable.OutOfBoundsSound = away;
            selectable.Choices.Add(new CursorSelectable.Choice { Prefab = yup, BarLength = 1, Sound = yes });
            // Nope is set at 180 degrees from Yup, so the two bars point opposite ways.
            selectable.Choices.Add(new CursorSelectable.Choice { Prefab = nope, BarLength = 1, Rotation = 180 });
            button?.Invoke(g);
        }, rose: true);
    }

    [Fact]
    public void Rose_bars_open_on_an_approved_target_and_close_with_a_sound_when_the_cursor_leaves()
    {
        AudioClip away = Clip("away");
        GameObject button = RoseButton(away, Clip("yes"));

        // Looking away first makes the next look a new hover of an approved target.
        Look(null);
        Look(button);
        // One bar per choice appears under the cursor, and after 0.6 s both choices are spawned
        // under the button.
        Assert.Equal(2, cursor.GetComponentsInChildren<SelectionRoseArm>().Length);
        Assert.Contains("Log: Design event rose_bar_displayed = 0", Logs);
        EngineHost.Run(0.6f);
        Assert.Equal(new[] { "Nope", "Yup" }, button.GetComponentsInChildren<RoseChoice>().Select(c => c.name).OrderBy(n => n));

        Look(null);
        // One Step after the gaze leaves, the away sound plays once and all bars and choices are
        // destroyed.
        EngineHost.Step();
        Assert.Equal(new[] { away }, button.GetComponent<AudioSource>().OneShotsPlayed);
        Assert.Empty(Object.FindObjectsOfType<SelectionRoseArm>());
        Assert.Empty(Object.FindObjectsOfType<RoseChoice>());
    }

    [Fact]
    public void Looking_at_the_rose_Yup_confirms_the_button()
    {
        List<CustomEvent> fade = Listen("Fade");
        AudioClip yes = Clip("yes");
        GameObject button = RoseButton(Clip("away"), yes, g => g.AddComponent<SelectStart>().Options = Opts("Yup"));
        Look(null);
        Look(button);
        EngineHost.Run(0.6f);

        // Gazing at the spawned Yup confirms the button: the yes sound, the confirm log, a cursor
        // "blip" and a FadeOut to GamePlay.
        Look(button.transform.Find("Yup").gameObject);
        Assert.Equal(new[] { yes }, button.GetComponent<AudioSource>().OneShotsPlayed);
        Assert.Contains("Log: Design event play_button_confirm = 0", Logs);
        Assert.True(cursor.GetComponent<Animator>().IsTriggerSet("blip"));
        Assert.Equal("GamePlay", fade.Single(e => (string)e["Action"] == "FadeOut")["Destination"]);
    }

    [Fact]
    public void Hover_swaps_the_sprite_and_reveals_the_bank_until_the_gaze_moves_on()
    {
        // The coin count of 42 is what the bank message is expected to carry.
        PlayerData.SetCoinCount(42);
        List<CustomEvent> logic = Listen("Logic");
        Sprite plain = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero), lit = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        GameObject sign = Obj("Sign", g =>
        {
            g.AddComponent<SpriteRenderer>().sprite = plain;
            var hover = g.AddComponent<HoverSwitchSprite>();
            // Only the sign enables reportAnalytic. The quiet button sets a reportKey alone, and
            // no log may mention it.
            hover.UnHovered = plain; hover.Hovered = lit; hover.reportKey = "tutorial_button"; hover.reportAnalytic = true;
            g.AddComponent<RevealMessage>().ID = "Bank";
        });
        GameObject quiet = Obj("Quiet", g =>
        {
            g.AddComponent<SpriteRenderer>();
            g.AddComponent<HoverSwitchSprite>().reportKey = "quiet_button";
        });
        EngineHost.Step();

        // The quiet button is targeted first, then the sign, so only the sign stays hovered.
        Target(quiet);
        Target(sign);
        EngineHost.Run(0.5f);
        Assert.Same(lit, sign.GetComponent<SpriteRenderer>().sprite);
        // While hovered the sign moves 0.2 toward the viewer and shows the lit sprite, and it
        // returns to 0 and plain afterwards.
        Assert.Equal(-0.2f, sign.transform.localPosition.z);
        Target(null);
        EngineHost.Run(0.5f);
        Assert.Same(plain, sign.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(0f, sign.transform.localPosition.z);
        Assert.Contains(Logs, l => l.StartsWith("Log: Design event tutorial_button_hover = 0."));
        Assert.DoesNotContain(Logs, l => l.Contains("quiet_button"));
        // Each hover change sends an UpdateMessage with the bank count followed by Display or Hide
        // on the "Bank" channel.
        Assert.Equal(new[] { "UpdateMessage 42", "Display ", "UpdateMessage 42", "Hide " },
            logic.Where(e => (string)e["Channel"] == "Bank").Select(e => e["Notification"] + " " + e["UpdateMessage"]));
    }

    // ---- level type, difficulty and level ----

    [Fact]
    public void Locked_level_shows_locked_and_its_cost_until_the_high_level_reaches_it()
    {
        PlayerData.SetHighLevel(0);
        PlayerData.SetCurrentLevel(0);
        PlayerData.SetJewelCount(5);
        List<CustomEvent> logic = Listen("Logic");
        GameObject level = Obj("Lava");
        GameObject locked = Obj("Locked", g =>
        {
            g.AddComponent<SpriteRenderer>(); g.AddComponent<BoxCollider>();
            var unlock = g.AddComponent<DisplayLevelUnlock>();
            unlock.locked = true; unlock.notEnoughCoinsID = "TooFew"; unlock.enoughCoinsID = "CanPay";
        }, level.transform);
        GameObject unlocked = Obj("Unlocked", null, level.transform);
        GameObject cover = Obj("Fade", g => g.AddComponent<MeshRenderer>(), level.transform);
        Material fade = cover.GetComponent<Renderer>().material;
        Material frame = Obj("Frame", g => { g.AddComponent<MeshRenderer>(); g.AddComponent<RenderSelection>(); }, level.transform).GetComponent<Renderer>().material;
        // CheckIsLocked is added while the level is inactive, so its fields are set before it
        // wakes, as in Obj.
        level.SetActive(false);
        var check = level.AddComponent<CheckIsLocked>();
        check.threshold = 2; check.cost = 20; check.locked = locked; check.unlocked = unlocked; check.fade = cover;
        level.SetActive(true);
        EngineHost.Step();

        // With high level 0 below threshold 2 the level is locked: the locked object is shown, the
        // cover alpha is 0.5 and the frame alpha 0.8.
        Assert.Equal((true, false, 0.5f, 0.8f), (locked.activeSelf, unlocked.activeSelf, fade.color.a, frame.color.a));
        Target(locked);
        Target(unlocked);
        // Five jewels fall short of the cost of 20, so the TooFew message is displayed with 20 to
        // unlock, then hidden when the gaze moves.
        Assert.Equal(new[] { "Display TooFew 20", "Hide TooFew " },
            logic.Where(e => e.ContainsKey("Channel")).Select(e => e["Notification"] + " " + e["Channel"] + " " + e["CoinsToUnlock"]));

        // Raising the high level to the threshold of 2 unlocks the level on the next Step, and the
        // cover alpha goes to 1.
        PlayerData.SetHighLevel(2);
        EngineHost.Step();
        Assert.Equal((false, true, 1f), (locked.activeSelf, unlocked.activeSelf, fade.color.a));
    }

    [Fact]
    public void Loading_the_menu_resets_the_chosen_level_to_the_forest()
    {
        PlayerData.SetCurrentLevel(3);
        PersistantData.Instance["StartDifficulty"] = 2;
        PersistantData.Instance["StartLevelType"] = "Lava";
        EngineHost.RegisterScene("MainMenu", () => Obj("Reset", g => g.AddComponent<ResetLevelOnLoad>()));
        Application.LoadLevel("MainMenu");
        EngineHost.Step();
        // Loading the menu resets the level to 0, the difficulty to 0 and the level type to
        // "Forest".
        Assert.Equal((0, 0, "Forest"), (PlayerData.GetCurrentLevel(), PersistantData.Get<int>("StartDifficulty"), PersistantData.Get<string>("StartLevelType")));
    }

    // ---- high scores ----

    [Fact]
    public void Ten_best_scores_are_kept_in_order_with_their_lamper()
    {
        ScoreManager scores = Make<ScoreManager>("ScoreManager");
        // InsertScore returns the 1-based rank of the new score. 500 in an empty table is rank 1.
        Assert.Equal(1, scores.InsertScore(500, 3));
        foreach (int score in new[] { 100, 900, 300, 700, 200, 800, 400, 600, 1000, 50 }) scores.InsertScore(score, 1);
        // Of the 11 scores inserted, 50 falls off the ten. A second 800 ranks 4th, after the
        // existing 800, and pushes 100 out; 10 returns 0 because it is not kept.
        Assert.Equal(4, scores.InsertScore(800, 7));
        Assert.Equal(0, scores.InsertScore(10, 1));

        var kept = Enumerable.Range(0, 10).Select(i => new ScoreManager.LamperScore(PlayerPrefs.GetInt("Score" + i))).ToList();
        Assert.Equal(new[] { 1000, 900, 800, 800, 700, 600, 500, 400, 300, 200 }, kept.Select(k => k.Score));
        // Index 3 holds the newer 800 with lamper 7, and index 6 the 500 with lamper 3.
        Assert.Equal((7, 3), (kept[3].LamperID, kept[6].LamperID));
    }

    [Fact]
    public void Score_board_shows_a_page_of_scores_and_pages_with_the_arrow_icons()
    {
        ScoreManager scores = Make<ScoreManager>("ScoreManager");
        foreach (int score in new[] { 12345, 6000, 5000, 4000, 3000, 2000, 1000 }) scores.InsertScore(score, 0);
        GameObject row;
        using (EngineHost.Assets()) row = Obj("Row", g => { g.AddComponent<MeshRenderer>(); g.AddComponent<TextMesh>(); });
        GameObject underline = Obj("Underline");
        ScoreBoard board = Make<ScoreBoard>("Board", b => { b.textPrefab = row; b.FirstPlaceUnderline = underline; b.max = 3; });
        GameObject down = Obj("IconDown"), up = Obj("IconUp");
        // Runs half a second, then reads the row texts top to bottom and left to right, giving
        // "rank score" pairs.
        Func<string> page = () =>
        {
            EngineHost.Run(0.5f);
            return string.Join(" ", board.GetComponentsInChildren<TextMesh>()
                .OrderBy(t => -t.transform.localPosition.y).ThenBy(t => t.transform.localPosition.x).Select(t => t.text));
        };

        // max 3 shows three rows a page, with thousands separators. The first-place underline
        // shows only on the first page.
        Assert.Equal("1 12,345 2 6,000 3 5,000", page());
        Assert.True(underline.activeSelf);
        Target(down);
        Assert.Equal("4 4,000 5 3,000 6 2,000", page());
        Assert.False(underline.activeSelf);
        Target(down);
        // The third page holds only score 7. Going down once more shows the last three, 5 to 7,
        // and going up moves back to 2 to 4.
        Assert.Equal("7 1,000", page());
        Target(down);
        Assert.Equal("5 3,000 6 2,000 7 1,000", page());
        Target(up);
        Assert.Equal("2 6,000 3 5,000 4 4,000", page());
    }

    [Fact]
    public void High_score_scroll_unrolls_while_looked_at_and_rolls_back_after()
    {
        AudioClip unroll = Clip("unroll");
        GameObject scroll = Obj("HSScroll", g =>
        {
            g.transform.position = new Vector3(0, 0, 5);
            // The scroll starts tilted 30 degrees about z.
            g.transform.rotation = Quaternion.Euler(0, 0, 30);
            g.AddComponent<AudioSource>();
            var s = g.AddComponent<HighScoreScroll>();
            s.UnrollSound = unroll; s.MoveToOffset = new Vector3(0, 1, 3);
        });
        Animator paper = Obj("Paper", g => g.AddComponent<Animator>(), scroll.transform).GetComponent<Animator>();
        TextMesh line = Obj("Line", g => g.AddComponent<TextMesh>(), scroll.transform).GetComponent<TextMesh>();
        EngineHost.Step();
        Assert.Equal(0f, line.color.a);

        Target(paper.gameObject);
        EngineHost.Run(2f);
        // After 2 s of gaze the scroll stands at MoveToOffset, upright, open and with its text
        // fully shown.
        Assert.Equal((new Vector3(0, 1, 3), true, 1f), (scroll.transform.position, paper.GetBool("Open"), line.color.a));
        Assert.Equal(0f, scroll.transform.eulerAngles.z, 3);
        Target(null);
        EngineHost.Run(2f);
        // After 2 s looking away it is back at its start, closed and hidden, and the unroll sound
        // has played only once.
        Assert.Equal((new Vector3(0, 0, 5), false, 0f), (scroll.transform.position, paper.GetBool("Open"), line.color.a));
        Assert.Equal(new[] { unroll }, scroll.GetComponent<AudioSource>().OneShotsPlayed);
    }

    [Fact]
    public void New_text_fades_in_and_drops_its_fader()
    {
        TextMesh text = Make<TextMesh>("Text");
        FadeInTextOrSprite fader = text.gameObject.AddComponent<FadeInTextOrSprite>();
        EngineHost.Step();
        // After one Step the text is barely visible. By 0.5 s it is opaque and the fader has
        // destroyed itself.
        Assert.InRange(text.color.a, 0.01f, 0.1f);
        EngineHost.Run(0.5f);
        Assert.Equal(1f, text.color.a, 3);
        Assert.True(fader == null);
    }

    // ---- menu music, menu analytics, treasure, market ----

    [Fact]
    public void Menu_music_and_analytics_follow_the_menu_and_the_music_fades_out_in_the_next_scene()
    {
        AudioSource music = null;
        EngineHost.RegisterScene("MainMenu", () =>
        {
            music = Obj("Music", g => { g.AddComponent<AudioSource>(); g.AddComponent<MenuMusicPlayer>(); }).GetComponent<AudioSource>();
            music.clip = Clip("theme");
            music.loop = true;
            music.Play();
            Obj("Analytics", g => { g.AddComponent<MainMenuStart>(); g.AddComponent<MainMenuLoad>(); g.AddComponent<MainMenuEnd>(); });
        });
        EngineHost.LoadScene(2);
        EngineHost.Run(1f);
        // The music fades in: about half volume after 1 s, and full volume, still playing, after
        // 2.1 s.
        Assert.InRange(music.volume, 0.4f, 0.6f);
        EngineHost.Run(1.1f);
        Assert.Equal((1f, true), (music.volume, music.isPlaying));
        Assert.Contains("Log: Design event main_menu_start = 0", Logs);
        Assert.Contains(Logs, l => l.StartsWith("Log: Design event main_menu_load:duration = "));

        Application.LoadLevel("GamePlay");
        EngineHost.Step();
        // Leaving after about 2.1 s in the menu logs a main_menu_end duration starting with "2.".
        Assert.Contains(Logs, l => l.StartsWith("Log: Design event main_menu_end:duration = 2."));
        EngineHost.Run(0.5f);
        Assert.InRange(music.volume, 0.4f, 0.6f);
        EngineHost.Run(0.6f);
        // In the next scene the music fades out over about a second and its object is destroyed.
        Assert.True(music == null);
    }

    [Fact]
    public void Treasure_hoard_shows_the_pile_for_the_bank_and_changes_it_when_a_character_is_chosen()
    {
        GameObject small, big;
        using (EngineHost.Assets()) { small = Obj("Small"); big = Obj("Big"); }
        PlayerData.SetCoinCount(120);
        Make<TreasureHoard>("Hoard", h =>
        {
            // Hoards pick the largest pile whose MinCoins fits the bank: 120 shows Small, 250
            // shows Big, and 10 shows none.
            h.hoardObjects.Add(new TreasureHoard.Hoard { VisualObj = small, MinCoins = 50 });
            h.hoardObjects.Add(new TreasureHoard.Hoard { VisualObj = big, MinCoins = 200 });
        });
        // Steps once, then lists the names of cloned objects, which are the spawned piles.
        Func<string> shown = () => { EngineHost.Step(); return string.Join(",", Object.FindObjectsOfType<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)"))); };
        Assert.Equal("Small(Clone)", shown());

        PlayerData.SetCoinCount(250);
        // A SelectedCharacter notification makes the hoard read the coin count again.
        Send("Logic", new NotificationEvent("SelectedCharacter"));
        Assert.Equal("Big(Clone)", shown());
        PlayerData.SetCoinCount(10);
        Send("Logic", new NotificationEvent("SelectedCharacter"));
        Assert.Equal("", shown());
    }

    [Fact]
    public void Market_link_opens_the_store_page_and_quits()
    {
        Make<open_market>("Market");
        // Creating the component is enough: after one Step a store link has been opened and a quit
        // requested.
        EngineHost.Step();
        Assert.Contains("Log: OpenURL: market://details?id=com.norlanorinteractive.LamperVRCardboard", Logs);
        Assert.True(EngineHost.QuitRequested);
    }
}
