/*
 * Builds small tutorial scenes through TutorialScene, advances simulated time with EngineHost, and
 * checks what went out on the "TutorialEvent", "Logic", "Fade" and "PlayerMovement" channels. Each
 * test registers its listeners with Listen before loading, so events from the load and the first
 * frame are recorded too. The static helpers only read those recorded lists, except Notify, which
 * injects a notification the way a step's side event would. World, the base class, resets the
 * engine, the data folder and the persistent data for every test, so no test depends on another's
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : World
{
    /// <summary>
    /// Hands the params back as a flat array that Hint reads as alternating keys and values. The
    /// spawner test relies on this pairing when it waits for an event that carries a "Spawn" key.
    /// </summary>
    static string[] Side(params string[] keyValues) { return keyValues; }

    /// <summary>The step ids announced on "TutorialEvent", in order.</summary>
    static IEnumerable<string> Ids(List<CustomEvent> events)
    {
        // Events without an "ID" key, such as notifications, are skipped. The query is lazy, so
        // each call reflects the list as it stands at that moment.
        return events.Where(e => e.ContainsKey("ID")).Select(e => (string)e["ID"]);
    }

    /// <summary>A tutorial notification, as a step's side event sends it.</summary>
    static void Notify(string notification)
    {
        // The event name and its key are both "TutorialNotification". The reset test asserts
        // straight after Notify without stepping, so it relies on the broadcast reaching
        // subscribers at once.
        var e = new CustomEvent("TutorialNotification");
        e["TutorialNotification"] = notification;
        Send("TutorialEvent", e);
    }

    static bool Has(List<CustomEvent> events, string key, string value)
    {
        // Events that lack the key are skipped, so lists that mix step announcements and
        // notifications can be searched safely.
        return events.Any(e => e.ContainsKey(key) && (string)e[key] == value);
    }

    /// <summary>Whether a Display or Hide notification for that panel channel went out.</summary>
    static bool Told(List<CustomEvent> events, string notification, string channel)
    {
        // Both the notification kind and the channel must match on the same event. A Display for
        // one channel therefore never satisfies a check for a Hide on it.
        return events.Any(e => (string)e["Notification"] == notification && (string)e["Channel"] == channel);
    }

    [Fact]
    public void Tutorial_announces_its_first_step_and_each_step_hands_on_to_the_next()
    {
        List<CustomEvent> tutorial = Listen("TutorialEvent");
        Animator guide = null;
        // The first step shows a 1 s hint and then hands on to the gate at z = 20. The gate hands
        // on to the brake, and the brake hands on to "spiders" after 0.5 s.
        var t = TutorialScene.Load(s =>
        {
            TutorialScene.Add<TutorialInitialization>("Init", i => i.first = "tutorial_welcome");
            TutorialScene.Hint("tutorial_welcome", "pass_gate", 1f, 0.2f);
            TutorialScene.Add<ObstacleBasedEventHelper>("Gate", h => { h.id = "pass_gate"; h.next = "brake"; }, new Vector3(0, 0, 20));
            TutorialScene.Add<BrakeForSpiders>("Brake", b => { b.id = "brake"; b.next = "spiders"; b.brakeTime = 0.5f; });
            // The guide's Animator is added during setup, so it exists when the first step fires
            // its "fly" trigger.
            guide = TutorialScene.Add<TutorialLamper>("Guide", l => l.gameObject.AddComponent<Animator>()).GetComponent<Animator>();
        });
        // One frame lets the initialization announce the first step.
        EngineHost.Step();
        Assert.Equal(new[] { "tutorial_welcome" }, Ids(tutorial));
        Assert.True(t.MenuShown);
        Assert.Equal("TUTORIAL START", t.MenuText("Description"));
        Assert.Equal("LET'S FLY!", t.MenuText("Description_02"));
        Assert.True(guide.IsTriggerSet("fly"));

        // At 1.1 s the hint is hidden, but the next step is not announced yet. It only appears by
        // 1.3 s, which matches the 1 s display plus the 0.2 s gap.
        EngineHost.Run(1.1f);
        Assert.Equal(new[] { "tutorial_welcome" }, Ids(tutorial));
        Assert.False(t.MenuShown);
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { "tutorial_welcome", "pass_gate" }, Ids(tutorial));

        // At 1.9 s the lamper is still short of the gate at z = 20, so no step beyond "pass_gate"
        // has been announced.
        EngineHost.Run(0.6f);
        Assert.True(t.Game.Lamper.transform.position.z < 20f);
        Assert.Equal(2, Ids(tutorial).Count());
        // By 2.4 s the gate has handed on to "brake". The speed lies between 0.1 and 9 while
        // braking. The life bar, the HUD and the boost sprites are all hidden during this step.
        EngineHost.Run(0.5f);
        Assert.Equal("brake", Ids(tutorial).Last());
        Assert.InRange(t.Game.Movement.currentSpeed, 0.1f, 9f);
        Assert.False(t.Game.Lamper.GetComponentInChildren<LifeBarHelper>(true).gameObject.activeSelf);
        Assert.False(t.Hud.activeSelf);
        Assert.All(t.Game.ManualBoost.BoostSpriteRenderers, r => Assert.False(r.enabled));

        // After the 0.5 s brakeTime, "spiders" follows. From then on the lamper's z stays fixed,
        // which shows it has stopped.
        EngineHost.Run(0.5f);
        Assert.Equal(new[] { "tutorial_welcome", "pass_gate", "brake", "spiders" }, Ids(tutorial));
        float z = t.Game.Lamper.transform.position.z;
        EngineHost.Run(0.3f);
        Assert.Equal(z, t.Game.Lamper.transform.position.z);
    }

    [Fact]
    public void Hint_shows_its_localised_text_for_its_time_and_is_held_while_the_lamper_flies_backwards()
    {
        List<CustomEvent> tutorial = Listen("TutorialEvent"), logic = Listen("Logic");
        var t = TutorialScene.Load(s =>
        {
            TutorialScene.Add<TutorialInitialization>("Init", i => i.first = "tutorial_controls");
            // No gap argument is given here, so the next step is expected as soon as the 2 s
            // display ends.
            TutorialScene.Hint("tutorial_controls", "tutorial_explore", 2f);
        });
        EngineHost.Step();
        // The title and description come out in their localised form. The design event is logged
        // with the value 0.
        Assert.Equal("Umschauen!", t.MenuText("Title"));
        Assert.Equal("Drehen und Nod\nzu richten Sie Ihre\nLamper vorn.", t.MenuText("Description"));
        Assert.Contains("Log: Design event tutorial_text_displayed:tutorial_text_id:tutorial_controls = 0", Logs);

        EngineHost.Run(0.5f);
        // The lamper turns back at 0.5 s. By 1.2 s a BackwardsMovement notification has gone out
        // and the hint's panel has been hidden.
        t.Game.Look(Vector3.back);
        EngineHost.Run(0.7f);
        Assert.True(Has(tutorial, "TutorialNotification", "BackwardsMovement"));
        Assert.True(Told(logic, "Hide", "tutorial_controls"));
        // At 2.0 s the 2 s display time has passed, yet "tutorial_explore" is not announced,
        // because the hint is held while the lamper flies backwards.
        EngineHost.Run(0.8f);
        t.Game.Look(Vector3.forward);
        EngineHost.Run(0.5f);
        Assert.True(t.MenuShown);
        Assert.DoesNotContain("tutorial_explore", Ids(tutorial));
        // Turning forward sends BackwardsMovementCorrected and displays the panel again. It is
        // still shown 1.8 s later and gone by 2.1 s. So the full 2 s are counted again, rather
        // than resuming with the 1.5 s that were left.
        Assert.True(EngineHost.RunUntil(() => Has(tutorial, "TutorialNotification", "BackwardsMovementCorrected"), 1f));
        Assert.True(Told(logic, "Display", "tutorial_controls"));
        EngineHost.Run(1.8f);
        Assert.True(t.MenuShown);
        EngineHost.Run(0.3f);
        Assert.False(t.MenuShown);
        Assert.Equal("tutorial_explore", Ids(tutorial).Last());
    }

    [Fact]
    public void Spawner_places_its_prefab_where_the_lamper_will_be_and_the_web_gate_stops_the_lamper()
    {
        List<CustomEvent> tutorial = Listen("TutorialEvent");
        GameObject gate, rock;
        // Boxes made inside this scope are used as prefabs by the spawners, not as objects placed
        // in the scene.
        using (EngineHost.Assets())
        {
            gate = TutorialScene.Box("WebGate", Vector3.zero, new Vector3(4, 4, 1));
            gate.AddComponent<StopLamperBeforeWeb>().next = "tutorial_web";
            rock = TutorialScene.Box("Rock", Vector3.zero, Vector3.one);
        }
        var t = TutorialScene.Load(s =>
        {
            TutorialScene.Add<TutorialInitialization>("Init", i => i.first = "tutorial_welcome");
            TutorialScene.Hint("tutorial_welcome", "tutorial_staySafe", 1f);
            // The side event names WebGate as the prefab to spawn and gives a lead time of 0.5 s.
            TutorialScene.Hint("tutorial_staySafe", "", 3f, 0f, Side("Type", "TutorialNotification", "Spawn", "WebGate", "ApproximatedTimeBeforeReach", "0.5"));
            TutorialScene.Add<ObjectSpawner>("GateSpawner", o => { o.prefab = gate; o.offset = new Vector3(0, 0, 1); });
            TutorialScene.Add<ObjectSpawner>("RockSpawner", o => o.prefab = rock);
        });
        // NaN makes the position assertion fail if no Spawn event ever arrives.
        float expected = float.NaN;
        CustomEventStream.Instance.Subscribe(e =>
        {
            // The expected spawn point is z + speed × lead time + the spawner's offset. For
            // example, at z = 10 and speed 8 it is 10 + 4 + 1 = 15.
            if (e.ContainsKey("Spawn")) expected = t.Game.Lamper.transform.position.z + t.Game.Movement.currentSpeed * 0.5f + 1f;
        }, "TutorialEvent");
        EngineHost.Run(1.1f);
        GameObject spawned = GameObject.Find("WebGate(Clone)");
        Assert.Equal(new Vector3(0, 0, expected), spawned.transform.position);
        // Being above 12 shows the gate is placed well ahead of the lamper, not at its current
        // spot.
        Assert.True(expected > 12f);
        // The rock spawner's prefab is not named by the Spawn event, so nothing is cloned from it.
        Assert.Null(GameObject.Find("Rock(Clone)"));

        // Touching the gate drops the speed to 0 and announces the gate's next step. The lamper
        // then stays put.
        Assert.True(t.Game.FlyInto(spawned));
        Assert.Equal(0f, t.Game.Movement.currentSpeed);
        Assert.Equal("tutorial_web", Ids(tutorial).Last());
        float z = t.Game.Lamper.transform.position.z;
        EngineHost.Run(0.3f);
        Assert.Equal(z, t.Game.Lamper.transform.position.z);
    }

    [Fact]
    public void Tutorial_helpers_on_the_lamper_work_in_the_tutorial_only()
    {
        List<CustomEvent> movement = Listen("PlayerMovement");
        // The same prefab changes are applied in both scenes, so any difference comes from the
        // scene type alone.
        System.Action<GameplayScene> helpers = g =>
        {
            g.LamperPrefab.AddComponent<TutorialBoostHelper>();
            g.LamperPrefab.GetComponent<LamperLifeHandler>().boostTime = 1f;
        };
        var t = TutorialScene.Load(null, helpers);
        EngineHost.Run(0.25f);
        // In the tutorial, the lamper's boostTime of 1 reads as 5 and the fireball time as 10. Two
        // PlayerMovement events arrive within 0.25 s, and the last one carries the lamper's
        // current position.
        Assert.Equal(5f, t.Game.Life.boostTime);
        Assert.Equal(10f, t.Game.Boost.FireballTime);
        Assert.Equal(2, movement.Count);
        Assert.Equal(t.Game.Lamper.transform.position, (Vector3)movement.Last()["LamperPosition"]);

        // The normal game also gets a BroadcastDistance firing every 0.1 s. Because it is removed
        // like the TutorialBoostHelper, the movement count stays at 2.
        var game = GameplayScene.Load(g => { helpers(g); g.LamperPrefab.AddComponent<BroadcastDistance>().BroadcastFrequency = 0.1f; });
        EngineHost.Run(0.25f);
        Assert.Equal(1f, game.Life.boostTime);
        Assert.Equal(2f, game.Boost.FireballTime);
        Assert.Null(game.Lamper.GetComponent<TutorialBoostHelper>());
        Assert.Null(game.Lamper.GetComponent<BroadcastDistance>());
        Assert.Equal(2, movement.Count);
    }

    [Fact]
    public void Flying_back_too_far_kills_the_lamper_and_a_death_in_the_tutorial_reloads_it()
    {
        List<CustomEvent> logic = Listen("Logic"), fade = Listen("Fade");
        var t = TutorialScene.Load(null);
        float turnedAt = float.NaN;
        CustomEventStream.Instance.Subscribe(e =>
        {
            // Records where the lamper was when the wrong-way notification went out.
            if ((string)e["TutorialNotification"] == "BackwardsMovement") turnedAt = Baselamper.Instance.transform.position.z;
        }, "TutorialEvent");
        EngineHost.Run(0.5f);
        t.Game.Look(Vector3.back);
        // Death must come within 3 s of turning. The lamper is found at the z where it turned, so
        // it did not drift while flying the wrong way.
        Assert.True(EngineHost.RunUntil(() => !Baselamper.isAlive, 3f));
        Assert.Equal("WrongWay", logic.Single(e => (string)e["Notification"] == "Death")["CauseOfDeath"]);
        Assert.Equal(turnedAt, t.Game.Lamper.transform.position.z);
        // The fade-out after a tutorial death targets the Tutorial scene itself.
        Assert.Equal("Tutorial", fade.Single(e => (string)e["Action"] == "FadeOut")["Destination"]);

        DefaultLamper dead = t.Game.Lamper;
        // After 1.1 s the scene has loaded a second time. The old lamper is destroyed, which
        // Unity's overloaded == reports as null. A new live lamper sits at z between 3 and 3.5.
        EngineHost.Run(1.1f);
        Assert.Equal(2, t.Loads);
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.True(Baselamper.isAlive);
        Assert.True(dead == null);
        Assert.InRange(t.Game.Lamper.transform.position.z, 3f, 3.5f);
    }

    [Fact]
    public void Steps_pause_and_give_back_life_and_boost_and_reset_them()
    {
        var t = TutorialScene.Load(s =>
        {
            TutorialScene.Add<AddLifeAndBoostToLamper>("LifeAndBoost");
            TutorialScene.Add<ResetLifeAndBoost>("Reset", r => r.resetHealth = 6f);
        });
        EngineHost.Step();
        // While paused, life does not drain, and adding 10 life does not turn on the rainbow
        // boost.
        Notify("PauseLifeAndBoost");
        float life = t.Game.Life.currentLife;
        EngineHost.Run(1f);
        Assert.Equal(life, t.Game.Life.currentLife);
        t.Game.Life.IncrementLife(10f);
        Assert.False(BoostSystem.IsFabulous);

        // After AddLifeAndBoost, one more point of life is enough to reach IsFabulous.
        Notify("AddLifeAndBoost");
        EngineHost.Run(1f);
        Assert.Equal(14f, t.Game.Life.currentLife, 1);
        t.Game.Life.IncrementLife(1f);
        Assert.True(BoostSystem.IsFabulous);
        t.Game.ManualBoost.IncrementBoostCoins();

        // The reset applies without a frame step: life goes to resetHealth 6, the rainbow ends and
        // collected boost coins go back to 0.
        Notify("ResetLifeAndBoost");
        Assert.Equal(6f, t.Game.Life.currentLife);
        Assert.False(BoostSystem.IsFabulous);
        Assert.Equal(0, t.Game.ManualBoost.boostCoinsCollected);
    }

    [Fact]
    public void Unpowered_hit_on_a_tutorial_obstacle_puts_the_lamper_back_at_its_checkpoint()
    {
        List<CustomEvent> logic = Listen("Logic");
        GameObject sparks, bitey = null, old = null;
        using (EngineHost.Assets()) sparks = TutorialScene.Box("Sparks", Vector3.zero, Vector3.one, "Coin");
        var t = TutorialScene.Load(s =>
        {
            TutorialScene.Add<TutorialInitialization>("Init", i => i.first = "tutorial_watchForBiteys");
            // The side event stores the reset point, activates coins and places them 6 units ahead
            // of it.
            TutorialScene.Hint("tutorial_watchForBiteys", "tutorial_drainLife", 5f, 0f,
                Side("Type", "TutorialNotification", "TutorialNotification", "StoreResetTime", "Coins", "Active", "Distance", "6"));
            // On an unpowered hit, the checkpoint restores respawnLife 9 and respawns the sparks
            // prefab.
            TutorialScene.Add<StoreAndResetLamperPosition>("Checkpoint", c => { c.respawnLife = 9f; c.coinRespawn = sparks; });
            bitey = TutorialScene.Box("Bitey", new Vector3(2, 0, 15), new Vector3(2, 2, 1));
            bitey.AddComponent<Animator>();
            bitey.AddComponent<TutorialDeathCauseHandler>().reminderChannel = "Tutorial_BiteyReminder";
            // A spark placed before the hit, which the respawn must remove.
            old = Object.Instantiate(sparks, new Vector3(-3, 0, 10), Quaternion.identity);
            // Sends a Hide on the reminder channel when the reminder's alarm fires.
            TutorialScene.Add<EventTriggerAlarm>("ReminderTimeout", a =>
            {
                a.channel = a.targetChannel = "ContextMenuSpawner";
                a.eventValue = "Tutorial_BiteyReminder";
                a.targets = new[] { new EventTriggerAlarm.KeyValue { key = "Type", value = "Notification" },
                    new EventTriggerAlarm.KeyValue { key = "Notification", value = "Hide" }, new EventTriggerAlarm.KeyValue { key = "Channel", value = "Tutorial_BiteyReminder" } };
            });
        });
        EngineHost.Step();
        // The hit at x = 2, z = 15 does not kill. The lamper is put back at x ≈ 0, z ≈ 3 with life
        // 9. The new spark appears at z = 3 + 6 = 9, and the old one is gone.
        Assert.True(t.Game.FlyInto(bitey));
        Transform lamper = t.Game.Lamper.transform;
        Assert.True(Baselamper.isAlive);
        Assert.DoesNotContain(logic, e => (string)e["Notification"] == "Death");
        Assert.InRange(lamper.position.x, -0.1f, 0.1f);
        Assert.Equal(3f, lamper.position.z, 0);
        Assert.Equal(9f, t.Game.Life.currentLife, 1);
        Assert.True(old == null);
        Assert.Equal(new Vector3(0, 0, 9), GameObject.Find("Sparks(Clone)").transform.position);
        Assert.True(t.MenuShown);
        Assert.Equal("Ein Bitey du hast!\nWatch out für Biteys!", t.MenuText("Description"));

        // The reminder stays up at 2.9 s and is gone by 3.1 s.
        EngineHost.Run(2.9f);
        Assert.True(t.MenuShown);
        EngineHost.Run(0.2f);
        Assert.False(t.MenuShown);
    }

    [Fact]
    public void Powered_hit_on_a_tutorial_obstacle_breaks_it_and_ends_a_rainbow_or_starts_a_fireball()
    {
        List<CustomEvent> logic = Listen("Logic");
        var biteys = new List<GameObject>();
        var t = TutorialScene.Load(s =>
        {
            foreach (float z in new[] { 12f, 24f })
            {
                GameObject bitey = TutorialScene.Box("Bitey", new Vector3(0, 0, z), new Vector3(2, 2, 1));
                bitey.AddComponent<Animator>();
                bitey.AddComponent<TutorialDeathCauseHandler>().reminderChannel = "tutorial_biteyFireballReminder";
                biteys.Add(bitey);
            }
            TutorialScene.Add<AddLifeAndBoostToLamper>("LifeAndBoost");
        });
        EngineHost.Run(0.5f);
        Notify("AddLifeAndBoost");
        // With boost enabled, the extra 10 life turns on the rainbow. The first powered hit
        // shrinks the bitey, ends the rainbow within 0.1 s and leaves life at about 8.
        t.Game.Life.IncrementLife(10f);
        Assert.True(BoostSystem.IsFabulous);
        Assert.True(t.Game.FlyInto(biteys[0]));
        Assert.True(biteys[0].GetComponent<Animator>().IsTriggerSet("shrink"));
        EngineHost.Run(0.1f);
        Assert.False(BoostSystem.IsFabulous);
        Assert.Equal(8f, t.Game.Life.currentLife, 1);

        // Three boost coins start a fireball. The second bitey breaks without killing, the score
        // gains 3 coins shown as "+3" on the shards, and the fireball reminder is hidden.
        for (int i = 0; i < 3; i++) t.Game.ManualBoost.IncrementBoostCoins();
        Assert.True(t.Game.FlyInto(biteys[1]));
        Assert.True(Baselamper.isAlive);
        Assert.True(biteys[1].GetComponent<Animator>().IsTriggerSet("shrink"));
        Assert.True(BoostSystem.IsBallin);
        Assert.Equal(2, t.Game.ManualBoost.boostCoinsCollected);
        Assert.Equal(3, t.Game.Score.Coins);
        Assert.Equal("+3", t.Game.Lamper.obstacleShards.GetComponentInChildren<TextMesh>().text);
        Assert.True(Told(logic, "Hide", "tutorial_biteyFireballReminder"));
    }

    [Fact]
    public void Web_and_bitey_send_the_lamper_back_to_the_tutorial_checkpoint_unless_it_boosts_through_the_web()
    {
        List<CustomEvent> logic = Listen("Logic"), tutorial = Listen("TutorialEvent");
        GameObject sparks, web = null;
        using (EngineHost.Assets()) sparks = TutorialScene.Box("Sparks", Vector3.zero, Vector3.one, "Coin");
        var t = TutorialScene.Load(s =>
        {
            TutorialScene.Add<TutorialInitialization>("Init", i => i.first = "tutorial_go");
            TutorialScene.Hint("tutorial_go", "tutorial_checkpoint", 0.2f);
            // Only StoreResetTime is sent, so the reset point is wherever the lamper is when this
            // step starts.
            TutorialScene.Hint("tutorial_checkpoint", "", 5f, 0f, Side("Type", "TutorialNotification", "TutorialNotification", "StoreResetTime"));
            web = TutorialScene.Box("Web", new Vector3(0, 0, 12), new Vector3(4, 4, 0.2f));
            web.AddComponent<Animator>();
            web.AddComponent<TutorialWebHandler>().spawner = sparks;
            TutorialScene.Box("Bitey", new Vector3(0, 0, 24), new Vector3(4, 4, 0.2f)).AddComponent<TutorialBiteyHandler>().channel = "Tutorial_BiteyReminder";
        }, g =>
        {
            // The lamper's body collider reaches ahead of it.
            using (EngineHost.Assets())
            {
                // The nose sphere reaches 1.2 + 0.3 = 1.5 units ahead of the lamper's origin.
                var nose = new GameObject("Nose");
                nose.transform.SetParent(g.LamperPrefab.transform, false);
                nose.transform.localPosition = new Vector3(0, 0, 1.2f);
                nose.AddComponent<SphereCollider>().radius = 0.3f;
            }
        });
        Transform lamper = t.Game.Lamper.transform;
        Assert.True(EngineHost.RunUntil(() => Has(tutorial, "TutorialNotification", "StoreResetTime"), 1f));
        Vector3 saved = lamper.position;
        Assert.True(saved.z > 1f);

        // The unboosted hit on the web at z = 12 shows the boost reminder and moves the lamper
        // back to the stored z with life 10. It places the spark 11 units ahead of that point.
        Assert.True(EngineHost.RunUntil(() => Told(logic, "Display", "tutorial_11_boostReminder"), 2f));
        Assert.Equal(saved.z, lamper.position.z, 0);
        Assert.Equal(10f, t.Game.Life.currentLife, 1);
        Assert.Equal(new Vector3(0, 0, saved.z + 11), GameObject.Find("Sparks(Clone)").transform.position);

        // A fireball carries the lamper through the web. The web shrinks, and boost and life are
        // switched off while the reminder is hidden.
        t.Game.Boost.ActivateFireball(3f);
        Animator webAnimator = web.GetComponent<Animator>();
        Assert.True(EngineHost.RunUntil(() => webAnimator.IsTriggerSet("shrink"), 2f));
        Assert.True(lamper.position.z > 10f);
        Assert.False(t.Game.Boost.enabled || t.Game.Life.enabled);
        Assert.True(Told(logic, "Hide", "tutorial_11_boostReminder"));
        // The web is destroyed only after DoneShrinking and one more frame.
        web.SendMessage("DoneShrinking");
        EngineHost.Step();
        Assert.True(web == null);

        // The bitey at z = 24 resets the lamper to the same stored point, with life back at
        // exactly 10.
        Assert.True(EngineHost.RunUntil(() => Told(logic, "Display", "Tutorial_BiteyReminder"), 2f));
        Assert.Equal(saved.z, lamper.position.z, 0);
        Assert.Equal(10f, t.Game.Life.currentLife);
    }

    [Fact]
    public void Last_step_saves_Played_and_fades_to_the_main_menu_where_the_next_start_goes()
    {
        List<CustomEvent> fade = Listen("Fade");
        // Registered rather than loaded, so Boot chooses the first scene itself. With no "Played"
        // key saved, that scene is Tutorial.
        TutorialScene.Register(s =>
        {
            TutorialScene.Add<TutorialInitialization>("Init", i => i.first = "tutorial_phew");
            TutorialScene.Hint("tutorial_phew", "tutorial_end", 0.5f);
            TutorialScene.Add<TutorialSceneTransitionHandler>("End", h => { h.id = "tutorial_end"; h.MainMenu = "MainMenu"; h.waitForSceneLoad = 1.2f; });
        });
        Assert.Equal("Tutorial", Boot());
        // The end step begins after the 0.5 s hint. "Played" is unset at 0.4 s and equals 1 at 0.6
        // s, alongside the completion log and the fade-out to MainMenu.
        EngineHost.Run(0.4f);
        Assert.False(PlayerPrefs.HasKey("Played"));
        EngineHost.Run(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("Played"));
        Assert.Contains(Logs, l => l.StartsWith("Log: Design event tutorial_complete = "));
        Assert.Equal("MainMenu", fade.Single(e => (string)e["Action"] == "FadeOut")["Destination"]);

        // The scene switches after waitForSceneLoad 1.2 s from the end step at 0.5 s. It is still
        // Tutorial at 1.7 s and MainMenu at 1.9 s. With "Played" saved, the next boot goes
        // straight to MainMenu.
        EngineHost.Run(1.1f);
        Assert.Equal("Tutorial", Application.loadedLevelName);
        EngineHost.Run(0.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("MainMenu", Boot());
    }
}
