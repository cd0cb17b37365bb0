/*
 * Drives the gameplay scene that DeathScene builds through its HUD, death screen, continue, try
 * again, back to menu and pause, using events sent on named channels, simulated key presses and
 * stepped engine time. Each fact first sets the saved coins, jewels or best score in PlayerPrefs,
 * then builds the scene or loads it as "Gameplay", runs until the lamper dies on an obstacle, and
 * checks text meshes, active flags, banked counts and logged design events. Load is used only
 * where a scene reload must be seen, since it refills DeathScene.Latest; every other fact uses
 * Build.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeathTests : World
{
    /// <summary>
    /// Events without a Notification key are skipped before the cast, so a captured event of
    /// another shape never throws here.
    /// </summary>
    static bool Has(List<CustomEvent> events, string notification)
    {
        return events.Any(e => e.ContainsKey("Notification") && (string)e["Notification"] == notification);
    }

    /// <summary>
    /// The payload goes under the same key as the notification name, so Note("AddCoins", 2) stores
    /// 2 under "AddCoins"; with a null value the key is left out, as for Note("EnemyDefeated").
    /// </summary>
    static NotificationEvent Note(string name, object value = null)
    {
        var e = new NotificationEvent(name);
        if (value != null) e[name] = value;
        return e;
    }

    /// <summary>Looks at a button (the crosshair's Target on "Logic") and clicks (the cursor's Select on "UIChannel").</summary>
    static void Choose(GameObject button)
    {
        // The target is sent before the press so that the click acts on this button.
        var target = new NotificationEvent("Target");
        target["Target"] = button;
        Send("Logic", target);
        Press(KeyCode.Mouse0);
    }

    /// <summary>Flies into the spike of the current chunk and lets the death screen come up.</summary>
    static void DieOnSpike(DeathScene d)
    {
        // FlyInto reports whether the lamper reached the obstacle, and the isAlive check confirms
        // that the hit killed it before any time runs.
        Assert.True(d.Game.FlyInto(d.Game.Obstacle("Spike")));
        Assert.False(Baselamper.isAlive);
        // 0.1 s is the same wait after which the plant test finds the board active.
        EngineHost.Run(0.1f);
    }

    [Fact]
    public void Hud_shows_score_coins_jewels_distance_milestones_and_difficulty_steps()
    {
        // The HUD shows 7 and 3 after one step, so the displays take the saved counts at start.
        PlayerPrefs.SetInt("Coins", 7);
        PlayerPrefs.SetInt("Jewels", 3);
        var d = DeathScene.Build();
        EngineHost.Step();
        Assert.Equal(("7", "3"), (d.Coins.text, d.Jewels.text));
        // Three step sprites laid out 1.333 apart around x = 0, and the Center child is gone once
        // layout has run.
        Assert.Equal(new[] { -1.333, 0, 1.333 }, d.Difficulty.GetComponentsInChildren<SpriteRenderer>().Select(r => System.Math.Round(r.transform.position.x, 3)));
        Assert.Null(d.Difficulty.transform.Find("Center"));

        // Coins arrive on Score and jewels on Logic; both raise the shown counts, 7 + 2 = 9 and 3
        // + 1 = 4.
        Send("Score", Note("AddCoins", 2)); // as a Coin pickup sends it
        Send("Logic", Note("AddJewel", 1)); // as a Jewel pickup sends it
        Assert.Equal(("9", "4"), (d.Coins.text, d.Jewels.text));

        // MilestoneIntervals is 10 in DeathScene, so the first milestone reads "10 ft"; 0.3 s
        // later its fade has brought alpha above 0.9.
        Assert.True(EngineHost.RunUntil(() => d.Milestone.text == "10 ft", 2f));
        EngineHost.Run(0.3f);
        Assert.True(d.Milestone.GetComponent<Renderer>().material.color.a > 0.9f);
        // "100" is one completed chunk at ScoreGivenByChunks 100; LerpScale pops the text above
        // 1.5 and it is back at 1 a second later.
        Assert.True(EngineHost.RunUntil(() => d.Score.text == "100", 3f));
        Assert.True(d.Score.transform.localScale.x > 1.5f);
        EngineHost.Run(1f);
        Assert.Equal(1f, d.Score.transform.localScale.x, 2);
    }

    [Fact]
    public void Death_brings_up_the_death_screen_with_the_message_for_its_cause_and_hides_the_hud()
    {
        var d = DeathScene.Build();
        EngineHost.Run(0.5f);
        Assert.False(d.Board.activeSelf);
        Assert.True(d.Game.FlyInto(d.Game.Obstacle("Plant")));
        EngineHost.Run(0.1f);

        Assert.True(d.Board.activeInHierarchy);
        // The Plant cause is split over the two text meshes, each line starting with a space.
        Assert.Equal((" Eaten by a hungry", " plant, who would have thought"), (d.Message.text, d.Message2.text));
        Assert.True(d.Board.GetComponent<Animator>().IsTriggerSet("Visible"));
        Assert.Contains(DeathScene.Ouch, d.Game.Lamper.GetComponent<AudioSource>().OneShotsPlayed);
        Transform eye = d.Left;
        // The screen sits 10 units ahead of the left eye, along its forward flattened onto the
        // horizontal plane, so pitch of the head does not tilt it.
        Vector3 ahead = eye.position + Vector3.ProjectOnPlane(eye.forward, Vector3.up).normalized * 10;
        Assert.True(Vector3.Distance(ahead, d.DeathScreen.transform.position) < 0.01f);

        Assert.False(d.Score.gameObject.activeInHierarchy);
        Assert.False(d.Coins.gameObject.activeInHierarchy);
        // Of UIManager's three panels only the score panel stays on after death.
        Assert.Equal((false, false, true), (d.CoinPanel.activeSelf, d.DistancePanel.activeSelf, d.ScorePanel.activeSelf));
        EngineHost.Run(1.1f);
        Assert.False(d.Hint.GetComponentInChildren<Renderer>().enabled);

        Renderer frame = d.Frame.GetComponent<Renderer>();
        Assert.False(frame.enabled);
        // Looking right turns the frame's renderer back on at half alpha within 0.5 s.
        d.Game.Look(Vector3.right);
        EngineHost.Run(0.5f);
        Assert.True(frame.enabled);
        Assert.Equal(0.5f, frame.material.color.a, 2);
    }

    [Fact]
    public void Death_message_breaks_at_its_newline_and_starving_has_its_own()
    {
        var d = DeathScene.Build();
        EngineHost.Run(0.5f);
        DieOnSpike(d);
        // The spike text holds a newline, and it breaks there with no leading space, unlike the
        // plant text.
        Assert.Equal(("Spiked!", "Watch out"), (d.Message.text, d.Message2.text));

        // A transform cause equal to the lamper itself gives the starving message with an empty
        // second line.
        var starved = new NotificationEvent("Death");
        starved["isTransform"] = true;
        starved["CauseOfDeath"] = d.Game.Lamper.transform;
        Send("Logic", starved);
        Assert.Equal(("You starved!!", ""), (d.Message.text, d.Message2.text));

        // A key cause missing from the dictionary clears both lines.
        var byKey = new NotificationEvent("Death");
        byKey["isTransform"] = false;
        byKey["CauseOfDeath"] = "Unknown";
        Send("Logic", byKey);
        Assert.Equal(("", ""), (d.Message.text, d.Message2.text));
    }

    [Fact]
    public void Death_screen_switched_off_and_on_reports_once_and_still_hides_on_revive()
    {
        PlayerPrefs.SetInt("Coins", 30);
        var d = DeathScene.Build();
        EngineHost.Run(0.5f);
        DieOnSpike(d);
        // Switching the screen off and on must still log death_screen_ui once, and continue must
        // still hide the board one step after the revive.
        d.DeathScreen.SetActive(false);
        d.DeathScreen.SetActive(true);
        Choose(d.Continue);
        Assert.True(Baselamper.isAlive);
        EngineHost.Step();
        Assert.False(d.Board.activeSelf);
        Assert.Single(Logs, l => l.StartsWith("Log: Design event death_screen_ui"));
    }

    [Fact]
    public void Death_rows_count_up_and_the_runs_coins_and_jewels_are_counted_and_banked_once()
    {
        // The sparks row counts the coins of the app session (a static): this test is a new session.
        typeof(LamperScoreTracker).GetField("sessionCoins", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        // 10 saved + 2 picked up = 12, banked by the time of death, before the rows count.
        PlayerPrefs.SetInt("Coins", 10);
        PlayerPrefs.SetInt("Jewels", 3);
        var d = DeathScene.Build();
        EngineHost.Run(0.5f);
        Send("Score", Note("AddCoins", 2));
        Send("Logic", Note("AddJewel", 1));
        Send("Logic", Note("AddJewel", 1));
        Send("Logic", Note("EnemyDefeated")); // as the lamper sends it for a kill
        DieOnSpike(d);
        Assert.Equal(12, PlayerData.GetCoinCount());

        // After 5 s each row has counted up: distance ×1, sparks 2 ×10, enemies 1 ×100; a distance
        // of 37 would give a total of 37 + 20 + 100 = 157.
        EngineHost.Run(5f);
        int distance = (int)System.Math.Floor(d.Game.Score.DistanceTraveled);
        Assert.Equal((distance + " ft", "2", "1"), (d.Distance.text, d.Sparks.text, d.Enemies.text));
        Assert.Equal((distance + 2 * 10 + 100).ToString(), d.Total.text);
        // 3 saved + 2 new = 5 on both eye copies; the banked counts then stay 12 and 5, not added
        // twice.
        Assert.Equal(("2", "5", "5"), (d.NewJewels.text, d.TotalJewels.text, d.OtherEyeJewels.text));
        Assert.Equal("12", d.TotalCoins.text);
        Assert.Equal((12, 5), (PlayerData.GetCoinCount(), PlayerData.GetJewelCount()));
    }

    [Fact]
    public void Jewels_counting_up_on_the_crystal_display_are_banked_when_try_again_leaves_mid_count()
    {
        PlayerPrefs.SetInt("Jewels", 3);
        List<CustomEvent> logic = Listen("Logic");
        var d = DeathScene.Load();
        // Emission is switched off and a crystal display added so that the total jewels count up
        // on crystals.
        d.TotalJewels.GetComponent<UpdateTotalJewels>().EmittionEnabled = false;
        d.TotalJewels.gameObject.AddComponent<CrystalSpriteDisplay>();
        EngineHost.Run(0.5f);
        Send("Logic", Note("AddJewel", 1));
        Send("Logic", Note("AddJewel", 1));
        DieOnSpike(d);
        // UpdateGUIJewels on Logic marks the count as under way; try again is chosen while it runs
        // and the jewels must still end at 3 + 2 = 5.
        Assert.True(EngineHost.RunUntil(() => logic.Exists(e => e.ContainsKey("Notification") && (string)e["Notification"] == "UpdateGUIJewels"), 5f));
        d.TryAgain.SendMessage("OnChoiceMade", "Yup");
        EngineHost.Run(1.1f);
        Assert.Equal("Gameplay", Application.loadedLevelName);
        Assert.Equal(5, PlayerData.GetJewelCount());
    }

    [Fact]
    public void Best_score_keeps_the_best()
    {
        var d = DeathScene.Build();
        EngineHost.Run(1f);
        DieOnSpike(d);
        float score = d.Game.Lamper.ScoreFinal;
        // After a second of flight the run has scored above 5, so a saved best of 5 is beaten and
        // 1000 is not.
        Assert.True(score > 5);

        BestLine(5f);
        Assert.Equal(score, PlayerPrefs.GetFloat("BestScore"));
        Text best = BestLine(1000f);
        Assert.Equal(1000f, PlayerPrefs.GetFloat("BestScore"));
        Assert.Equal("1000", best.text);
    }

    /// <summary>A best-score line that comes up after the death (so it starts then), over a saved best.</summary>
    static Text BestLine(float saved)
    {
        PlayerPrefs.SetFloat("BestScore", saved);
        var holder = new GameObject("BestHolder");
        var best = new GameObject("Best");
        best.transform.SetParent(holder.transform, false);
        best.AddComponent<TextMesh>();
        best.AddComponent<Text>();
        best.AddComponent<CustomText>();
        best.AddComponent<Animator>();
        best.AddComponent<BestScoreTracker>();
        // One step lets the added components start, after the death, when they read the saved
        // best.
        EngineHost.Step();
        return best.GetComponent<Text>();
    }

    [Fact]
    public void Continue_with_enough_coins_pays_the_price_for_the_chunks_passed_and_revives_with_invincibility()
    {
        PlayerPrefs.SetInt("Coins", 60);
        List<CustomEvent> logic = Listen("Logic");
        var d = DeathScene.Build(g =>
        {
            // Speeds of 40 to 42 under a cap of 50 pass 10 chunks within the 10 s limit.
            var ramp = g.LamperPrefab.GetComponent<LamperSpeedAndDifficultyHandler>();
            ramp.MinSpeed = 40;
            ramp.MaxSpeed = 42;
            g.LamperPrefab.GetComponent<LamperMovement>().SpeedCap = 50;
        });
        Assert.True(EngineHost.RunUntil(() => LevelCreator.TotalChunksPassed == 10, 10f));
        DieOnSpike(d);
        // The price for 10 chunks passed is 50, shown alike by the cost holder and beside the
        // continue button.
        Assert.Equal(("50", "50"), (d.Cost.text, d.Price.text));

        Choose(d.Continue);
        Assert.True(Baselamper.isAlive);
        // 60 - 50 = 10 coins are left, and Revived is sent once.
        Assert.Equal(10, PlayerData.GetCoinCount());
        Assert.Single(logic, e => e.ContainsKey("Notification") && (string)e["Notification"] == "Revived");
        Assert.True(BoostSystem.IsBallin);
        EngineHost.Step();
        Assert.False(d.Board.activeSelf);
        Assert.True(d.Coins.gameObject.activeInHierarchy);
        Assert.Equal("10", d.Coins.text);
        // Invincibility ends within 2.1 s: IsBallin drops, Hide goes out on the Invincibility
        // channel, and the lamper is still alive.
        EngineHost.Run(2.1f);
        Assert.False(BoostSystem.IsBallin);
        Assert.Contains(logic, e => e.Contains("Notification", "Channel") && (string)e["Notification"] == "Hide" && (string)e["Channel"] == "Invincibility");
        Assert.True(Baselamper.isAlive);
    }

    [Fact]
    public void Continue_with_too_few_coins_is_refused_and_takes_nothing()
    {
        PlayerPrefs.SetInt("Coins", 20);
        var d = DeathScene.Build();
        EngineHost.Run(0.5f);
        DieOnSpike(d);
        // 20 coins are below the price, so SelectContinue is off and the selection disapproved;
        // choosing then logs continue_button_fail with 0 and leaves coins, lamper and board as
        // they were.
        Assert.False(d.Continue.GetComponent<SelectContinue>().enabled);
        Assert.True(d.Continue.GetComponent<CursorSelectionDisapprover>().DisapproveSelection);

        Choose(d.Continue);
        EngineHost.Run(0.5f);
        Assert.False(Baselamper.isAlive);
        Assert.Equal(20, PlayerData.GetCoinCount());
        Assert.True(d.Board.activeSelf);
        Assert.Contains("Log: Design event continue_button_fail = 0", Logs);
    }

    [Fact]
    public void Try_again_enters_the_total_in_the_high_scores_and_reloads_gameplay_and_back_to_menu_loads_the_main_menu()
    {
        // Loaded rather than built, so that try again's reload builds a fresh DeathScene into
        // Latest.
        var d = DeathScene.Load();
        EngineHost.Run(0.5f);
        DieOnSpike(d);
        Baselamper dead = d.Game.Lamper;
        EngineHost.Run(3f);
        d.TryAgain.SendMessage("OnChoiceMade", "Yup");
        // The total is read after 3 s of counting; it must be entry 0 of the high scores and the
        // value in the posted design event.
        int total = int.Parse(d.Total.text);
        Assert.Equal(total, ScoreManager.instance.GetScore(0).Score);
        Assert.Contains("Log: Design event best_score_posted:total_score = " + total, Logs);
        EngineHost.Run(1.1f);
        Assert.Equal("Gameplay", Application.loadedLevelName);
        Assert.NotSame(d, DeathScene.Latest);
        // The dead lamper went with the old scene, so Unity's equality reports it as null.
        Assert.True(dead == null);

        d = DeathScene.Latest;
        EngineHost.Run(0.5f);
        DieOnSpike(d);
        EngineHost.Run(3f);
        d.BackToMenu.SendMessage("OnChoiceMade", "Yup");
        EngineHost.Run(1.1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void Escape_pauses_and_shows_the_pause_screen_and_a_second_escape_resumes()
    {
        var d = DeathScene.Build();
        EngineHost.Run(1f);
        Assert.False(d.PauseMenu.activeSelf);
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(d.PauseMenu.activeSelf);
        // The pause-proof renderer fades to alpha 0 over 0.3 s while time is stopped, and the
        // lamper's z stays put.
        d.PauseMenu.GetComponent<FadeRendererPauseProof>().Fade(0.3f, 0f);
        float z = d.Game.Lamper.transform.position.z;
        EngineHost.Run(0.5f);
        Assert.Equal(z, d.Game.Lamper.transform.position.z);
        Assert.False(d.PauseMenu.GetComponent<Renderer>().enabled);

        Press(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(d.PauseMenu.activeSelf);
        EngineHost.Run(0.2f);
        // Once resumed the lamper moves more than 1 unit in 0.2 s.
        Assert.True(d.Game.Lamper.transform.position.z > z + 1);
    }

    [Fact]
    public void Escape_on_the_death_screen_does_not_pause_but_goes_out_on_logic()
    {
        List<CustomEvent> logic = Listen("Logic");
        var d = DeathScene.Build();
        EngineHost.Run(0.5f);
        DieOnSpike(d);
        // The key is held and one step run; on the death screen this leaves timeScale at 1 and the
        // pause menu off, and sends Escape on Logic instead.
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(d.PauseMenu.activeSelf);
        Assert.True(Has(logic, "Escape"));
    }
}
