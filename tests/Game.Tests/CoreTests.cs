/*
 * Runs the flying game end to end in a simulated engine. Each test builds or loads the gameplay
 * scene and moves time forward with EngineHost. It then checks the lamper's flight, the moving
 * window of level chunks, life, the boost modes, scoring, saved player data, session logs and
 * load-time reports. Tests steer through scene helpers such as Look, FlyInto and Obstacle, and
 * through events sent on named channels. Results are read from captured events and log lines. Many
 * tests change prefabs in the build callback before the scene starts, and some reset private
 * static fields by reflection first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Assertions read static state such as Baselamper.isAlive and BoostSystem.IsFabulous straight
/// after advancing time, so each result depends on the setup done inside that test.
/// </summary>
public class CoreTests : World
{
    /// <summary>
    /// Single throws unless exactly one Death notification was captured, so a double death fails
    /// the test. The result is null when the event has no CauseOfDeath key, as when the lamper
    /// flies out of the chunks.
    /// </summary>
    static GameObject Death(List<CustomEvent> logic)
    {
        CustomEvent death = logic.Single(e => e.ContainsKey("Notification") && (string)e["Notification"] == "Death");
        return death.ContainsKey("CauseOfDeath") ? ((Transform)death["CauseOfDeath"]).gameObject : null;
    }

    /// <summary>
    /// Matches any captured event whose Notification value equals the given text, however many
    /// times it occurs.
    /// </summary>
    static bool Has(List<CustomEvent> events, string notification)
    {
        return events.Any(e => e.ContainsKey("Notification") && (string)e["Notification"] == notification);
    }

    /// <summary>Whether an analytics event with that id reached the log.</summary>
    bool Reported(string id) { return Logs.Any(l => l.StartsWith("Log: Design event " + id + " = ")); }

    /// <summary>A chunk's exit trigger says the lamper left it (as ExitLogicSpeaker does), then the pools catch up.</summary>
    static void Exit()
    {
        // Tests that read s.Level.latestChunk right after Exit rely on this event plus the 0.2 s
        // run below.
        Send("Exit", new ActionEvent("Exit"));
        EngineHost.Run(0.2f);
    }

    /// <summary>
    /// The first null argument means no prefab changes; the second picks the lamper by name. After
    /// one Step the start z is recorded. It must not change over the next 0.4 s, then must rise by
    /// more than 4 within the following 0.6 s.
    /// </summary>
    [Fact]
    public void Gameplay_starts_with_the_chosen_lamper_followed_by_the_camera_and_held_still()
    {
        var s = GameplayScene.Build(null, "Nova");
        Assert.Equal("Nova", s.Lamper.name);
        Assert.Same(s.Lamper.gameObject, s.PathingCamera.Target);
        Assert.Same(s.Sensor.gameObject, s.Lamper.CameraHolder);
        Assert.NotNull(s.Lamper.transform.Find("NovaBody(Clone)"));
        // Compared to three decimal places, so float drift in the local offset does not fail the
        // check.
        Assert.Equal(0.4f, s.Lamper.transform.Find("LamperEffects").localPosition.y, 3);

        EngineHost.Step();
        float z = s.Lamper.transform.position.z;
        EngineHost.Run(0.4f);
        Assert.Equal(z, s.Lamper.transform.position.z);
        EngineHost.Run(0.6f);
        Vector3 lamper = s.Lamper.transform.position;
        Assert.True(lamper.z > z + 4);
        // The lamper must lead the camera sensor by 1.5 to 2.5 units along z once it is moving.
        Assert.InRange(lamper.z - s.Sensor.position.z, 1.5f, 2.5f);
        Assert.True(Vector3.Distance(s.Follower.transform.position, lamper) < 1f);
    }

    /// <summary>
    /// Looking along (1,0,1) should split motion equally between x and z. In 0.3 s at speed 10 the
    /// path length is 10 × 0.3 = 3, checked to whole units. Running on until x is pinned between 4
    /// and 4.6 while z still grows by more than 3 in 0.5 s shows the lamper sliding along the wall
    /// rather than stopping.
    /// </summary>
    [Fact]
    public void Lamper_flies_where_the_player_looks_and_slides_along_the_walls()
    {
        var s = GameplayScene.Build();
        EngineHost.Run(0.5f);
        Vector3 start = s.Lamper.transform.position;
        s.Look(new Vector3(1, 0, 1));
        EngineHost.Run(0.3f);
        Vector3 moved = s.Lamper.transform.position - start;
        Assert.Equal(moved.x, moved.z, 1);
        Assert.Equal(10f * 0.3f, moved.magnitude, 0);

        EngineHost.Run(1f);
        float z = s.Lamper.transform.position.z;
        EngineHost.Run(0.5f);
        Assert.InRange(s.Lamper.transform.position.x, 4f, 4.6f);
        Assert.True(s.Lamper.transform.position.z > z + 3);
        Assert.True(Baselamper.isAlive);
    }

    /// <summary>
    /// Flying backwards for 3.2 s takes the lamper below z = -20, the first chunk's position. Death
    /// then has no cause object, so Death returns null. The position must stay frozen for the next
    /// 0.5 s.
    /// </summary>
    [Fact]
    public void Lamper_that_flies_out_of_the_chunks_dies()
    {
        List<CustomEvent> logic = Listen("Logic");
        var s = GameplayScene.Build();
        s.Look(Vector3.back);
        EngineHost.Run(3.2f);
        Assert.False(Baselamper.isAlive);
        Assert.True(s.Lamper.transform.position.z < -20);
        Assert.Null(Death(logic));
        Vector3 at = s.Lamper.transform.position;
        EngineHost.Run(0.5f);
        Assert.Equal(at, s.Lamper.transform.position);
    }

    /// <summary>
    /// The window starts as four chunks 20 apart, from -20 to 40. After 4.6 s two exits have fired,
    /// so every position moves up by 2 × 20 = 40, giving 20 to 80. The current chunk is then the
    /// one at 40, with the lamper inside it. Passing the exits also sets the forest fog, starts the
    /// song on Clip1Source, raises CurrentLevelChanged and stores HighLevel 1.
    /// </summary>
    [Fact]
    public void Level_keeps_a_window_of_chunks_that_moves_on_at_each_exit()
    {
        List<CustomEvent> logic = Listen("Logic"), exits = Listen("Exit");
        var s = GameplayScene.Build();
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { -20f, 0f, 20f, 40f }, s.ChunksInWorld().Select(c => c.transform.position.z));
        Assert.Equal(new Vector3(3, 0, 10), s.Obstacle("Spike").transform.position);
        Assert.Equal(new Vector3(0, 4, 10), s.CurrentChunk.Environment.transform.Find("Lantern/Rock").position);

        EngineHost.Run(4.6f);
        Assert.Equal(2, exits.Count);
        Assert.Equal(new[] { 20f, 40f, 60f, 80f }, s.ChunksInWorld().Select(c => c.transform.position.z));
        Assert.Equal(40f, s.CurrentChunk.transform.position.z);
        Assert.InRange(s.Lamper.transform.position.z, 40f, 60f);
        Assert.Equal(GameplayScene.ForestFog, RenderSettings.fogColor);
        Assert.Same(s.Song, AudioManager.Clip1Source.clip);
        Assert.True(AudioManager.Clip1Source.isPlaying);
        Assert.True(Has(logic, "CurrentLevelChanged"));
        Assert.Equal(1, PlayerPrefs.GetInt("HighLevel"));
    }

    [Fact]
    public void Reloaded_gameplay_scene_builds_its_level_from_its_own_pools()
    {
        // The first load fills the pool dictionary. The second load below puts its own Pools node
        // and one PoolLogicListener per prefab under it, named prefab name plus "Pool". The same
        // window and spike position must come out as on a fresh build.
        GameplayScene.Load();
        EngineHost.Run(0.2f);
        // The scene holds its pools again; the pool dictionary kept from the first load goes on with them.
        var s = GameplayScene.Load(g =>
        {
            // The pool parent sits at y -1000, below the flight space.
            GameObject pools = GameplayScene.Node("Pools", null, new Vector3(0, -1000, 0));
            pools.AddComponent<PoolDictionary>();
            foreach (GameObject prefab in new[] { g.ChunkA, g.ChunkB, g.UnlockChunk, g.EnvA, g.EnvB, g.Spike, g.Plant, g.Cover, g.Rock, g.BoostLines })
                Make<PoolLogicListener>(prefab.name + "Pool", p => p.PoolObjectPrefab = prefab, pools.transform);
        });
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { -20f, 0f, 20f, 40f }, s.ChunksInWorld().Select(c => c.transform.position.z));
        Assert.Equal(new Vector3(3, 0, 10), s.Obstacle("Spike").transform.position);
    }

    [Fact]
    public void Level_never_follows_a_chunk_with_one_it_bans()
    {
        // A fixed seed keeps the 12 random picks the same on every run. The list must contain
        // ChunkB, so the ban is really tested. Joining with spaces turns "ChunkB ChunkA" into a
        // check that ChunkA never comes straight after ChunkB.
        Random.InitState(3);
        var s = GameplayScene.Build(g => g.ChunkB.GetComponent<Chunk>().BanList = new[] { g.ChunkA });
        EngineHost.Step();
        var names = new List<string>();
        for (int i = 0; i < 12; i++)
        {
            Exit();
            names.Add(s.Level.latestChunk.name);
        }
        Assert.Contains("ChunkB", names);
        Assert.DoesNotContain("ChunkB ChunkA", string.Join(" ", names));
    }

    [Fact]
    public void Level_goes_on_after_a_chunk_that_bans_every_chunk_of_the_difficulty()
    {
        // ChunkB bans ChunkA, the start chunk is ChunkB at difficulty 1, and EnvB loses its second
        // sequence. One Step must still fill all four window slots, with ChunkA as the newest
        // chunk despite the ban.
        var s = GameplayScene.Build(g =>
        {
            g.ChunkB.GetComponent<Chunk>().BanList = new[] { g.ChunkA };
            g.EnvB.GetComponent<WrapperSequenceLogic>().sequences.RemoveAt(1);
            g.LevelSettings = l =>
            {
                l.StartChunk = g.ChunkB.GetComponent<Chunk>();
                l.startDifficulty = 1;
            };
        });
        EngineHost.Step();
        Assert.Equal(new[] { -20f, 0f, 20f, 40f }, s.ChunksInWorld().Select(c => c.transform.position.z));
        Assert.Equal("ChunkA", s.Level.latestChunk.name);
    }

    [Fact]
    public void Level_in_order_takes_every_chunk_in_turn()
    {
        // With randomize off and UnlockChunk added, the list below begins with the last two window
        // chunks. Four exits then add four more names. The first three names must differ, and the
        // next three must repeat them in the same order.
        var s = GameplayScene.Build(g => g.LevelSettings = l =>
        {
            l.randomize = false;
            l.chunks.Add(g.UnlockChunk);
        });
        EngineHost.Step();
        var names = s.ChunksInWorld().Skip(2).Select(c => c.name).ToList();
        for (int i = 0; i < 4; i++)
        {
            Exit();
            names.Add(s.Level.latestChunk.name);
        }
        Assert.Equal(3, names.Take(3).Distinct().Count());
        Assert.Equal(names.Take(3), names.Skip(3));
    }

    [Fact]
    public void Level_in_order_goes_on_when_a_harder_difficulty_has_fewer_chunks()
    {
        // After six exits the window has moved by 6 × 20 = 120, from -20..40 to 100..160, and
        // difficulty has reached 1. Removing EnvB's second sequence leaves ChunkB out of the picks
        // at that difficulty, and in-order picking must carry on without it.
        var s = GameplayScene.Build(g =>
        {
            g.EnvB.GetComponent<WrapperSequenceLogic>().sequences.RemoveAt(1);
            g.LevelSettings = l =>
            {
                l.randomize = false;
                l.chunks.Add(g.UnlockChunk);
            };
        });
        EngineHost.Step();
        var names = new List<string>();
        for (int i = 0; i < 6; i++)
        {
            Exit();
            names.Add(s.Level.latestChunk.name);
        }
        Assert.Equal(1, s.Level.Difficulty);
        Assert.Equal(new[] { 100f, 120f, 140f, 160f }, s.ChunksInWorld().Select(c => c.transform.position.z));
        Assert.DoesNotContain("ChunkB", names.Skip(3));
    }

    [Fact]
    public void Pooled_chunk_takes_only_environments_valid_at_its_new_difficulty()
    {
        // Seed 5 fixes the ten picks. Each pick is recorded as the difficulty read before Exit
        // plus the new chunk's environment name. Every pick must be "0EnvA" or "1EnvB", so a
        // reused pooled chunk only takes an environment valid at the difficulty it re-enters with.
        Random.InitState(5);
        var s = GameplayScene.Build(g =>
        {
            // ChunkA can now take EnvB, EnvA keeps only its first sequence, and EnvB keeps only
            // its second, weighted 3. ChunkB is removed from the level, so only ChunkA is picked.
            g.ChunkA.GetComponent<Chunk>().EnvironmentsOptions.Add(g.EnvB.GetComponent<Environment>());
            g.EnvA.GetComponent<WrapperSequenceLogic>().sequences.RemoveAt(1);
            g.EnvB.GetComponent<WrapperSequenceLogic>().sequences.RemoveAt(0);
            g.EnvB.GetComponent<WrapperSequenceLogic>().sequences[0].Weight = 3;
            g.LevelSettings = l => l.chunks.Remove(g.ChunkB);
        });
        EngineHost.Step();
        Assert.Equal(4, s.CurrentChunk.weight);
        var picks = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            int difficulty = s.Level.Difficulty;
            Exit();
            picks.Add(difficulty + s.Level.latestChunk.Environment.name);
        }
        Assert.Contains("0EnvA", picks);
        Assert.All(picks, p => Assert.Contains(p, new[] { "0EnvA", "1EnvB" }));
    }

    [Fact]
    public void Speed_and_difficulty_rise_with_chunks_passed_and_an_unlock_chunk_can_come()
    {
        // The build callback runs during Build, so rescued already holds the Rock prefab when the
        // unlock entry is added after it.
        GameObject rescued = null;
        var s = GameplayScene.Build(g => rescued = g.Rock);
        s.Unlocks.LamperUnlocks.Add(new CharacterUnlockHandler.LamperUnlock
        {
            UnlockableLamper = rescued,
            type = AbstractChunk.ChunkType.Forest,
            AvailableInDifficulties = new List<CharacterUnlockHandler.DifficultyAndPercentage> { new CharacterUnlockHandler.DifficultyAndPercentage { Difficulty = 1, Percentage = 100 } },
        });
        EngineHost.Run(0.5f);
        // Each exit adds 0.5 to the speed: 10, then 10.5, then 11. The first exit keeps difficulty
        // 0 and the second raises it to 1. The third exit brings the UnlockChunk, since the unlock
        // is set for difficulty 1 at 100 percent.
        Assert.Equal(10f, s.Movement.currentSpeed);
        Exit();
        Assert.Equal(10.5f, s.Movement.currentSpeed);
        Assert.Equal(0, s.Level.Difficulty);
        Exit();
        Assert.Equal(11f, s.Movement.currentSpeed);
        Assert.Equal(1, s.Level.Difficulty);
        Assert.DoesNotContain(s.ChunksInWorld(), c => c.name == "UnlockChunk");
        Exit();
        Assert.Equal("UnlockChunk", s.Level.latestChunk.name);
        Assert.Equal(1, s.Level.latestChunk.CurrentDifficulty);
        Assert.Same(rescued, s.Unlocks.LamperToUnlock);
    }

    [Fact]
    public void Life_drains_to_a_starving_death_shown_on_the_bar()
    {
        List<CustomEvent> logic = Listen("Logic");
        // With a drain of 5 per second, the bar is read after 1 s through the _LampCurrentHp
        // shader float. Death must come in the next 1.1 s. The lamper itself is the cause, life
        // ends at exactly 0, and the death is reported as type Ember.
        var s = GameplayScene.Build(g => g.LamperPrefab.GetComponent<LamperLifeHandler>().LifeDrainPerSecond = 5f);
        EngineHost.Run(1f);
        Material bar = s.Lamper.transform.Find("LifeBar").GetComponent<Renderer>().sharedMaterial;
        Assert.Equal(5f / 15f, bar.GetFloat("_LampCurrentHp"), 2);
        Assert.True(Baselamper.isAlive);
        EngineHost.Run(1.1f);
        Assert.False(Baselamper.isAlive);
        Assert.Same(s.Lamper.gameObject, Death(logic));
        Assert.Equal(0f, s.Life.currentLife);
        Assert.True(Reported("flight_session_death:death_type:Ember"));
    }

    [Fact]
    public void Full_life_bar_starts_rainbow_mode_for_the_boost_time()
    {
        List<CustomEvent> destroy = Listen("DestroyListener");
        // A boostTime of 1 s makes rainbow mode end inside the next 1 s run. Adding 10 life fills
        // the bar at once: armour on, RainbowBar material, life 15.
        var s = GameplayScene.Build(g => g.LamperPrefab.GetComponent<LamperLifeHandler>().boostTime = 1f);
        EngineHost.Run(0.2f);
        s.Life.IncrementLife(10f);
        Renderer bar = s.Lamper.transform.Find("LifeBar").GetComponent<Renderer>();
        GameObject lines = s.Lamper.transform.Find("boostLines__PSYS").gameObject;
        Assert.True(BoostSystem.IsFabulous);
        Assert.True(s.Lamper.transform.Find("Armor").gameObject.activeSelf);
        Assert.Equal("RainbowBar", bar.sharedMaterial.name);
        Assert.Equal(15f, s.Life.currentLife);

        EngineHost.Run(1f);
        Assert.False(BoostSystem.IsFabulous);
        Assert.False(s.Lamper.transform.Find("Armor").gameObject.activeSelf);
        Assert.Equal("NormalBar", bar.sharedMaterial.name);
        // On exit the bar goes back to NormalBar, life falls to about 10 (within 0.1), a Destroy
        // goes out, and the boost lines are turned off and moved off the lamper.
        Assert.Equal(10f, s.Life.currentLife, 1);
        Assert.True(Has(destroy, "Destroy"));
        Assert.False(lines.activeSelf);
        Assert.NotSame(s.Lamper.transform, lines.transform.parent);
    }

    [Fact]
    public void Obstacle_hit_is_absorbed_by_armour_and_otherwise_kills()
    {
        List<CustomEvent> logic = Listen("Logic");
        var s = GameplayScene.Build();
        EngineHost.Run(0.5f);
        // Protection takes one hit and is used up. The plant 0.6 s later then kills. It becomes
        // the death cause and gets its attack trigger, and two death reports are logged: one by
        // type and one naming chunk, environment and obstacle.
        s.Lamper.Protected = true;
        Assert.True(s.FlyInto(s.Obstacle("Spike")));
        Assert.True(Baselamper.isAlive);
        Assert.False(s.Lamper.Protected);

        EngineHost.Run(0.6f);
        GameObject plant = s.Obstacle("Plant");
        Assert.True(s.FlyInto(plant));
        Assert.False(Baselamper.isAlive);
        Assert.Same(plant, Death(logic));
        Assert.True(plant.GetComponent<Animator>().IsTriggerSet("attack"));
        Assert.True(Reported("flight_session_death:death_type:Plant"));
        Assert.True(Reported("Death:" + s.CurrentChunk.name + "_" + s.CurrentChunk.Environment.name + "_Plant"));
    }

    [Fact]
    public void Safe_zone_holds_until_the_lamper_leaves_it()
    {
        var s = GameplayScene.Build();
        EngineHost.Run(0.2f);
        GameObject spike = s.Obstacle("Spike");
        // The trigger box is 3 units per side and is a child of the spike at zero local offset, so
        // the spike sits inside the safe zone. The spike hit does no harm, but the plant hit after
        // leaving the zone kills.
        GameObject zone = new GameObject("Zone") { tag = "SafeZone" };
        zone.transform.SetParent(spike.transform, false);
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.size = new Vector3(3, 3, 3);
        box.isTrigger = true;
        Assert.True(s.FlyInto(spike));
        Assert.True(Baselamper.isAlive);
        Assert.True(s.FlyInto(s.Obstacle("Plant")));
        Assert.False(Baselamper.isAlive);
    }

    [Fact]
    public void Boost_coin_turns_a_hit_into_a_timed_fireball_that_kills_the_enemy()
    {
        List<CustomEvent> logic = Listen("Logic"), destroy = Listen("DestroyListener");
        var s = GameplayScene.Build();
        EngineHost.Run(0.5f);
        // One boost coin turns the plant hit into fireball mode. The coin is spent, the shield
        // turns on, the plant shrinks, life rises, and EnemyDefeated fires with "+5" shown.
        // fireball_mode_end must not be logged until the mode ends within the next 1.2 s. The
        // score then holds one defeated enemy and 5 coins.
        s.ManualBoost.IncrementBoostCoins();
        GameObject plant = s.Obstacle("Plant");
        float life = s.Life.currentLife;
        Assert.True(s.FlyInto(plant));
        Assert.True(Baselamper.isAlive);
        Assert.True(BoostSystem.IsBallin);
        Assert.True(s.Lamper.transform.Find("Shield").gameObject.activeSelf);
        Assert.Equal(0, s.ManualBoost.boostCoinsCollected);
        Assert.True(plant.GetComponent<Animator>().IsTriggerSet("shrink"));
        Assert.True(s.Life.currentLife > life);
        Assert.True(Has(logic, "EnemyDefeated"));
        Assert.Equal("+5", s.Lamper.obstacleShards.GetComponentInChildren<TextMesh>().text);
        Assert.True(Reported("coin_collected:environment:" + s.CurrentChunk.Environment.name));
        Assert.DoesNotContain(Logs, l => l.Contains("fireball_mode_end"));

        EngineHost.Run(1.2f);
        Assert.False(BoostSystem.IsBallin);
        Assert.False(s.Lamper.transform.Find("Shield").gameObject.activeSelf);
        Assert.True(Has(destroy, "Destroy"));
        Assert.Equal(1, s.Score.EnemiesDefeated);
        Assert.Equal(5, s.Score.Coins);
        Assert.True(Reported("fireball_mode_end:fireball_duration"));
    }

    /// <summary>Gives the lamper a burning and a rainbow loop on its boost and a boost coin to start with.</summary>
    static (AudioClip burning, AudioClip rainbow) BoostSounds(GameplayScene g)
    {
        BoostSystem boost = g.LamperPrefab.GetComponent<BoostSystem>();
        // 441000 samples at 44100 Hz on one channel make each clip 441000 / 44100 = 10 s long,
        // longer than any boost in these tests.
        boost.FireballBurning = AudioClip.Create("Burning", 441000, 1, 44100, false);
        boost.RainbowFabulousing = AudioClip.Create("Rainbow", 441000, 1, 44100, false);
        // Setting the count on the prefab means the built lamper starts with one coin, with no
        // need to collect it in flight.
        g.LamperPrefab.GetComponent<ManualBoost>().boostCoinsCollected = 1;
        return (boost.FireballBurning, boost.RainbowFabulousing);
    }

    [Fact]
    public void Rainbow_begun_by_a_fireball_kill_keeps_its_loop_playing()
    {
        AudioClip rainbow = null;
        var s = GameplayScene.Build(g =>
        {
            rainbow = BoostSounds(g).rainbow;
            // With no drain and MaxBoostHP at 12, the fireball kill alone switches to rainbow
            // mode. After 1.5 s the lamper's AudioSource must still play the rainbow clip at full
            // volume.
            g.LamperPrefab.GetComponent<LamperLifeHandler>().LifeDrainPerSecond = 0f;
            g.LamperPrefab.GetComponent<BoostSystem>().MaxBoostHP = 12f;
        });
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(s.Obstacle("Plant")));
        Assert.True(BoostSystem.IsFabulous);
        EngineHost.Run(1.5f);
        AudioSource source = s.Lamper.GetComponent<AudioSource>();
        Assert.Same(rainbow, source.clip);
        Assert.True(source.isPlaying);
        Assert.Equal(1f, source.volume);
    }

    [Fact]
    public void Fireball_taken_while_the_last_one_fades_keeps_its_loop_and_lines()
    {
        AudioClip burning = null;
        var s = GameplayScene.Build(g =>
        {
            burning = BoostSounds(g).burning;
            // Two coins and a 1.5 s fireball. RunUntil waits at most 1.5 s for the current chunk
            // to reach z 20, then the second plant is hit as the first fireball winds down. 0.7 s
            // later the burning loop must still play at volume 1 and the boost lines must still be
            // there.
            g.LamperPrefab.GetComponent<ManualBoost>().boostCoinsCollected = 2;
            g.LamperPrefab.GetComponent<ManualBoost>().BoostDuration = 1.5f;
        });
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(s.Obstacle("Plant")));
        Assert.True(EngineHost.RunUntil(() => s.CurrentChunk.transform.position.z == 20f, 1.5f));
        Assert.True(s.FlyInto(s.Obstacle("Plant")));
        Assert.True(Baselamper.isAlive);
        Assert.Equal(0, s.ManualBoost.boostCoinsCollected);
        EngineHost.Run(0.7f);
        AudioSource source = s.Lamper.GetComponent<AudioSource>();
        Assert.True(BoostSystem.IsBallin);
        Assert.Same(burning, source.clip);
        Assert.True(source.isPlaying);
        Assert.Equal(1f, source.volume);
        Assert.NotNull(s.Lamper.transform.Find("boostLines__PSYS"));
    }

    [Fact]
    public void Rainbow_and_fireball_without_boost_lines_still_end_their_loops_and_rainbow_resets_life()
    {
        var s = GameplayScene.Build(g =>
        {
            BoostSounds(g);
            // With no boost line prefab, both modes must still stop their loop. The coin at z 6
            // grants 10 life, which starts rainbow mode within 1 s. After the 1 s boostTime, life
            // must land between 9 and 10 with the source silent. The 0.3 s fireball on the next
            // chunk's plant is then checked the same way.
            g.LamperPrefab.GetComponent<BoostSystem>().BoostLinePrefab = null;
            g.LamperPrefab.GetComponent<LamperLifeHandler>().boostTime = 1f;
            g.LamperPrefab.GetComponent<LamperLifeHandler>().LifeFromCoin = 10f;
            g.LamperPrefab.GetComponent<ManualBoost>().BoostDuration = 0.3f;
        });
        Make<Coin>("Coin", c =>
        {
            c.transform.position = new Vector3(0, 0, 6);
            c.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            c.gameObject.AddComponent<AudioSource>();
            new GameObject("anim_grp").transform.SetParent(c.transform, false);
        });
        AudioSource source = s.Lamper.GetComponent<AudioSource>();
        EngineHost.Run(1f);
        Assert.True(BoostSystem.IsFabulous);
        EngineHost.Run(1f);
        Assert.False(BoostSystem.IsFabulous);
        Assert.InRange(s.Life.currentLife, 9f, 10f);
        Assert.False(source.isPlaying);

        Assert.True(EngineHost.RunUntil(() => s.CurrentChunk.transform.position.z == 20f, 1f));
        Assert.True(s.FlyInto(s.Obstacle("Plant")));
        Assert.True(BoostSystem.IsBallin);
        EngineHost.Run(1.4f);
        Assert.False(BoostSystem.IsBallin);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void Run_score_banks_the_coins_at_death_and_counts_up_the_death_rows()
    {
        var s = GameplayScene.Build(g =>
        {
            // Scoring by chunks completed at 100 each: after 2.5 s one chunk and the coin at z 8
            // give a score of 100 and 1 coin. Dying on the spike banks that coin into PlayerData.
            g.LamperPrefab.GetComponent<DefaultLamper>().ScoreSelectionMechanic.ByChunksCompleted = true;
            g.LamperPrefab.GetComponent<LamperScoreTracker>().ScoreGivenByChunks = 100;
        });
        var total = Make<DisplayDeathScore>("Total", d => { d.gameObject.AddComponent<AudioSource>(); d.gameObject.AddComponent<TextMesh>(); });
        var distance = Make<ScoreScreenDistance>("Distance");
        var enemies = Make<ScoreScreenEnemies>("Enemies");
        var coin = Make<Coin>("Coin", c =>
        {
            c.transform.position = new Vector3(0, 0, 8);
            c.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            new GameObject("anim_grp").transform.SetParent(c.transform, false);
        });
        EngineHost.Run(2.5f);
        Assert.Equal(1, s.Score.Coins);
        Assert.Equal(100, s.Score.Score);
        Assert.True(s.FlyInto(s.Obstacle("Spike")));
        Assert.False(Baselamper.isAlive);
        Assert.Equal(1, PlayerData.GetCoinCount());

        // The 3 s run lets the death screen fill its rows. Distance is shown as the floor of
        // DistanceTraveled plus " ft". score_posted must be logged exactly once.
        EngineHost.Run(3f);
        Assert.Equal("100", total.GetComponent<TextMesh>().text);
        Assert.Equal(System.Math.Floor(s.Score.DistanceTraveled) + " ft", distance.GetComponent<TextMesh>().text);
        Assert.Equal("0", enemies.GetComponent<TextMesh>().text);
        Assert.Single(Logs, l => l.Contains("score_posted:enemy_score"));
        Assert.True(Reported("coin_collected:environment:EnvA") || Reported("coin_collected:environment:EnvB"));
    }

    [Fact]
    public void Player_data_keeps_the_bank_levels_and_lampers_in_player_prefs()
    {
        // Subtracting 11 from 10 fails and leaves 10. Subtracting 4 leaves 6. Subtracting 7 with
        // the second argument true returns false but still leaves the stored Coins value at 0.
        PlayerData.SetCoinCount(10);
        Assert.False(PlayerData.SubtractFromCoinCount(11));
        Assert.Equal(10, PlayerData.GetCoinCount());
        Assert.True(PlayerData.SubtractFromCoinCount(4));
        Assert.False(PlayerData.SubtractFromCoinCount(7, true));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        PlayerData.AddToJewelCount(3);
        Assert.False(PlayerData.SubtractFromJewelCount(4));
        Assert.True(PlayerData.SubtractFromJewelCount(3));

        // Reveal and unlock are separate flags: a revealed lamper is not unlocked until
        // UnlockLamper, and HideLamper clears the reveal.
        PlayerData.RevealLamper("Nova");
        Assert.True(PlayerData.isLamperRevealed("Nova"));
        Assert.False(PlayerData.isLamperUnlocked("Nova"));
        PlayerData.UnlockLamper("Nova");
        Assert.True(PlayerData.isLamperUnlocked("Nova"));
        PlayerData.HideLamper("Nova");
        Assert.False(PlayerData.isLamperRevealed("Nova"));

        Assert.False(PlayerData.CheckForLamperAttributes("Nova"));
        PlayerData.SetLamperAttributes(new LamperAttributes { LamperName = "Nova", topSpeedLevel = 2, collectionLevel = 5 });
        Assert.True(PlayerData.CheckForLamperAttributes("Nova"));
        Assert.Equal(5, PlayerData.GetLamperAttributes("Nova").collectionLevel);
        PlayerData.ResetLamperAttributes("Nova");
        Assert.False(PlayerData.CheckForLamperAttributes("Nova"));
    }

    [Fact]
    public void Session_log_is_written_at_quit_with_the_chunk_being_flown_the_death_chunk_s_coins_and_the_life_levels()
    {
        // Clears the private static writer so this test's NorlanorLog starts without one left by
        // an earlier test. The single logfile*.txt read after Quit relies on this.
        typeof(NorlanorLog).GetField("writer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // LifeLogInterval 1 with RunUntil capped at 1 s lets LifeLevel entries be written before
        // Application.Quit writes the file.
        var s = GameplayScene.Load(g => { new GameObject("Log").AddComponent<NorlanorLog>(); g.LamperPrefab.GetComponent<LamperLifeHandler>().LifeLogInterval = 1; });
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(s.Obstacle("Spike")));
        Assert.False(Baselamper.isAlive);
        EngineHost.RunUntil(() => Time.time > 1.2f, 1f);
        Application.Quit();
        string log = File.ReadAllText(Directory.GetFiles(Application.persistentDataPath, "logfile*.txt").Single());
        Assert.Contains("\"QuitChunkCoins\"", log);
        Assert.Contains("\"ChunkName\"", log);
        // Spaces are stripped first, so the check holds whatever spacing the JSON writer uses.
        Assert.Contains("\"Scene\":\"Gameplay\"", log.Replace(" ", ""));
        Assert.True(Reported("difficulty_change:chunk:ChunkA"));
        Assert.Contains("\"CoinsCollected\"", log);
        Assert.Contains("\"LifeLevel\"", log);
        Assert.True(Reported("DifficultyReached"));
        // The quit entries go into the logs the other entries are in.
        using (var json = System.Text.Json.JsonDocument.Parse(log))
        {
            // Looks in a top-level section's Logs array for an entry whose SceneName matches,
            // skipping entries that lack that property.
            bool Logged(string section, string scene) { return json.RootElement.GetProperty(section).GetProperty("Logs").EnumerateArray().Any(e => e.TryGetProperty("SceneName", out var name) && name.GetString() == scene); }
            Assert.True(Logged("CoinLog", "QuitChunkCoins"));
            Assert.True(Logged("FullLog", "QuitChunkCoins"));
            Assert.True(Logged("FullLog", "QuitInfo"));
        }
    }

    [Fact]
    public void Session_log_takes_a_revive_in_the_second_of_the_death()
    {
        typeof(NorlanorLog).GetField("writer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // 60 stored coins pay for a revive priced at 25 coins. The trigger maps a Notification
        // equal to Continue on the Main channel to HandleContinue, passing the Continue value as
        // its argument.
        PlayerPrefs.SetInt("Coins", 60);
        var s = GameplayScene.Load(g =>
        {
            new GameObject("Log").AddComponent<NorlanorLog>();
            Make<ContinueHandler>("ContinueHandler", h =>
            {
                h.coins = true;
                h.jewels = false;
                var t = h.gameObject.AddComponent<Norlanor.Framework.GeneralCustomEventTrigger>();
                t.TriggerChannel = "Main"; t.TriggerKey = "Notification"; t.TriggerValue = "Continue"; t.MethodName = "HandleContinue"; t.ArgumentKey = "Continue";
            });
        });
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(s.Obstacle("Spike")));
        var e = new NotificationEvent("Continue");
        // The revive comes in the same second as the death. The lamper must be alive again, with
        // no Exception lines logged and a Duration entry in the written log.
        e["Continue"] = 25; // as SelectContinue sends it
        Send("Main", e);
        Assert.True(Baselamper.isAlive);
        Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
        Application.Quit();
        Assert.Contains("\"Duration\"", File.ReadAllText(Directory.GetFiles(Application.persistentDataPath, "logfile*.txt").Single()));
    }

    [Fact]
    public void Load_times_are_reported_once_on_the_first_loads()
    {
        // The three private static first-load flags are set back to true so these loads count as
        // first loads.
        foreach (string flag in new[] { "firstLoad", "firstMainMenuLoad", "firstGameplayLoad" })
            typeof(LoadCalculator).GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        LoadCalculator.CurrentLevel = 0;
        var fader = Make<FadeStartListener>("Fader", f => { f.gameObject.AddComponent<MeshRenderer>(); f.gameObject.AddComponent<FadeRenderer>(); });
        // The fader with LoadCalculator survives each LoadLevel, so one calculator sees all five
        // scene loads.
        Object.DontDestroyOnLoad(fader.gameObject);
        fader.gameObject.AddComponent<LoadCalculator>();
        // Each step sends a FadeOut naming the destination before loading it. Gameplay loads
        // twice, but the first-flight load time must be logged only once.
        foreach (string scene in new[] { "Tutorial", "MainMenu", "Gameplay", "MainMenu", "Gameplay" })
        {
            var fadeOut = new ActionEvent("FadeOut");
            fadeOut["Destination"] = scene;
            Send("Fade", fadeOut);
            Application.LoadLevel(scene);
            EngineHost.Run(0.1f);
        }
        Assert.True(Reported("first_app_load:duration"));
        Assert.True(Reported("first_main_menu_load:duration"));
        Assert.Single(Logs, l => l.Contains("first_flight_session_load:duration"));
    }
}
