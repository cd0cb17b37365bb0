/*
 * Exercises pickups, power-ups, traps, obstacles and level helpers inside a simulated engine host.
 * Each test builds either the gameplay scene or a few bare objects, places trigger objects along
 * the lamper's forward path at chosen z values, and advances simulated time with EngineHost.Run
 * and Step. It then asserts on score, life, boost state, speed, sounds, animator triggers and
 * broadcast events. Put wraps Make so every pickup gets its position and trigger sphere before its
 * own setup runs. Listen captures a channel's events from the moment it is called, and Has
 * searches them. Durations passed to Run are picked to land just before or just after each
 * component's own timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static HazardsScene;

public class HazardsTests : World
{
    /// <summary>
    /// Returns true when any captured event carries the given Notification. The ContainsKey check
    /// keeps events without that entry away from the cast, so lists mixing several kinds of events
    /// can be searched.
    /// </summary>
    static bool Has(List<CustomEvent> events, string notification)
    {
        return events.Any(e => e.ContainsKey("Notification") && (string)e["Notification"] == notification);
    }

    /// <summary>A pickup or trap as a chunk holds it: a trigger sphere at a point of the lamper's path.</summary>
    static T Put<T>(Vector3 at, Action<T> setup = null) where T : Component
    {
        // The object is named after the component type. Position and trigger sphere are set before
        // setup runs, so a setup can rely on the collider being there or can move the object
        // again.
        return Make<T>(typeof(T).Name, c =>
        {
            c.transform.position = at;
            Sphere(c.gameObject);
            setup?.Invoke(c);
        });
    }

    /// <summary>
    /// Builds a coin with what the coin code reaches for: an AudioSource whose pitch is compared
    /// later, layer 11, the "Coin" tag and an "anim_grp" child node.
    /// </summary>
    static Coin PutCoin(Vector3 at)
    {
        return Put<Coin>(at, c =>
        {
            c.gameObject.AddComponent<AudioSource>();
            c.gameObject.layer = 11;
            c.tag = "Coin";
            GameplayScene.Node("anim_grp", c.transform);
        });
    }

    [Fact]
    public void Coin_flown_into_is_collected_once_with_life_and_combo_and_doubled_in_rainbow_mode()
    {
        // Life drain is set to zero so currentLife changes only through pickups. The expected 10.5
        // after one coin, and the switch to Fabulous after IncrementLife(4.5), both depend on
        // that.
        var s = GameplayScene.Build(g => g.LamperPrefab.GetComponent<LamperLifeHandler>().LifeDrainPerSecond = 0f);
        Coin first = PutCoin(new Vector3(0, 0, 6)), second = PutCoin(new Vector3(0, 0, 9));
        // Half a second of warm-up lets the scene settle before the lamper is flown into the coins
        // at z 6 and 9.
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(first.gameObject));
        Assert.Equal(1, s.Score.Coins);
        Assert.Equal(10.5f, s.Life.currentLife);
        Assert.Equal(1f, s.Lamper.ComboValue);
        // The pitch after the first coin is the baseline; the combo coin later must play higher.
        float pitch = first.Source.pitch;

        EngineHost.Run(0.1f);
        s.Life.IncrementLife(4.5f);
        Assert.True(BoostSystem.IsFabulous);
        // The already collected coin is put 1.5 units ahead and flown into again. The count goes
        // from 1 to 3 with only the second coin left to add, which fits the second coin counting
        // twice in Fabulous mode and the first adding nothing again. The combo rises from 1 to 2.
        first.transform.position = s.Lamper.transform.position + Vector3.forward * 1.5f;
        Assert.True(s.FlyInto(first.gameObject));
        Assert.True(s.FlyInto(second.gameObject));
        EngineHost.Run(0.2f);
        Assert.Equal(3, s.Score.Coins);
        Assert.Equal(2f, s.Lamper.ComboValue);
        Assert.True(second.Source.pitch > pitch);
    }

    [Fact]
    public void Jewel_and_fireball_each_add_a_boost_coin_and_leave_an_effect_that_fades_away()
    {
        // Listen is called before Build so events raised while the scene starts are captured too.
        List<CustomEvent> logic = Listen("Logic");
        var s = GameplayScene.Build();
        // Both pickups share one effect prefab. Each collection must leave its own
        // CollectibleEffect, which makes two found, and both must be gone 0.6 s later.
        GameObject effect = Effect();
        Jewel jewel = Put<Jewel>(new Vector3(0, 0, 5), j => { j.collectEffect = effect; j.gameObject.AddComponent<Animator>(); });
        Fireball fireball = Put<Fireball>(new Vector3(0, 0, 8), f =>
        {
            f.collectEffect = effect;
            f.gameObject.AddComponent<Animator>();
            // The fireball needs a "Fire" child with a ParticleSystem, whose emission must be
            // switched off once it is collected.
            GameplayScene.Node("Fire", f.transform).AddComponent<ParticleSystem>();
        });
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(jewel.gameObject));
        Assert.Equal(1, s.ManualBoost.boostCoinsCollected);
        Assert.True(Has(logic, "AddJewel"));
        Assert.True(s.FlyInto(fireball.gameObject));
        Assert.Equal(2, s.ManualBoost.boostCoinsCollected);
        // Score.Jewels reaches 2, so the fireball counts as a jewel as well as adding a boost
        // coin.
        Assert.Equal(2, s.Score.Jewels);
        Assert.False(fireball.Fire.enableEmission);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<CollectibleEffect>().Length);
        EngineHost.Run(0.6f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<CollectibleEffect>());
    }

    [Fact]
    public void Magnet_draws_the_coins_near_the_lamper_in_for_its_time()
    {
        List<CustomEvent> logic = Listen("Logic");
        // The magnet power-up acts through the MagnetParasiteDen that is put on the lamper prefab
        // here.
        var s = GameplayScene.Build(g => g.LamperPrefab.AddComponent<MagnetParasiteDen>());
        var magnet = Put<Powerup_Magnet>(new Vector3(0, 0, 7), m =>
        {
            m.gameObject.AddComponent<AudioSource>();
            m.duration = 1f;
            m.DisplayID = "Magnet";
        });
        // Coins at x = 2 are off the lamper's straight line, so only the pull can collect them.
        // The coins at z 8 and 11 come up while the 1 s magnet lasts. The coin at z 22 comes up
        // after it ends, so it must stay where it was placed and the score ends at 2.
        PutCoin(new Vector3(2, 0, 8));
        PutCoin(new Vector3(2, 0, 11));
        Coin late = PutCoin(new Vector3(2, 0, 22));
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(magnet.gameObject));
        Assert.True(s.Lamper.Magnetic);
        Assert.True(s.Lamper.transform.Find("Magnet").gameObject.activeSelf);
        // 1.1 s is just past the 1 s duration, so the lamper is no longer magnetic and a Hide on
        // the "Magnet" channel has been sent.
        EngineHost.Run(1.1f);
        Assert.False(s.Lamper.Magnetic);
        Assert.Contains(logic, e => (string)e["Notification"] == "Hide" && (string)e["Channel"] == "Magnet");
        EngineHost.Run(1.1f);
        // Confirms the lamper has flown past z 22, so the late coin really was passed without
        // being pulled.
        Assert.True(s.Lamper.transform.position.z > 24);
        Assert.Equal(2, s.Score.Coins);
        Assert.Equal(new Vector3(2, 0, 22), late.transform.position);
    }

    [Fact]
    public void Difficulty_pickup_raises_the_difficulty_and_the_score_multiplier()
    {
        var s = GameplayScene.Build();
        TextMesh label = Make<TextMesh>("MultiplierValueText");
        // A difficultyChange of 1 moves difficulty from 0 to 1, and the label named
        // MultiplierValueText is expected to read "x 2".
        var pickup = Put<DDACollect>(new Vector3(0, 0, 7), d => d.difficultyChange = 1);
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(pickup.gameObject));
        Assert.Equal(1, s.Level.Difficulty);
        Assert.Equal("x 2", label.text);
        // Collecting disables the pickup's collider at once. The object itself goes inactive only
        // when OnFinishedCollecting arrives, sent here by hand.
        Assert.False(pickup.GetComponent<Collider>().enabled);
        pickup.SendMessage("OnFinishedCollecting");
        Assert.False(pickup.gameObject.activeSelf);
    }

    [Fact]
    public void Armour_power_up_absorbs_one_hit()
    {
        List<CustomEvent> logic = Listen("Logic");
        var s = GameplayScene.Build();
        // The DisplayID becomes the Channel of the Display notification asserted below.
        var armour = Put<Powerup_Armor>(new Vector3(0, 0, 7), a => a.DisplayID = "Armour");
        // Two Kill obstacles at z 11 and 18: the first uses up the armour and leaves the lamper
        // alive, the second kills it.
        Kill first = Put<Kill>(new Vector3(0, 0, 11)), second = Put<Kill>(new Vector3(0, 0, 18));
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(armour.gameObject));
        Assert.True(s.Lamper.Protected);
        Assert.True(s.Lamper.transform.Find("Shield").gameObject.activeSelf);
        Assert.Contains(logic, e => (string)e["Notification"] == "Display" && (string)e["Channel"] == "Armour");
        Assert.True(s.FlyInto(first.gameObject));
        Assert.True(Baselamper.isAlive);
        Assert.False(s.Lamper.Protected);
        Assert.True(s.FlyInto(second.gameObject));
        Assert.False(Baselamper.isAlive);
    }

    [Fact]
    public void Speed_power_up_raises_the_speed_then_lets_it_fall_back()
    {
        // The curve falls from 1 at time 0 to 0 at time 1 and scales the boost over the power-up's
        // duration.
        var curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        var s = GameplayScene.Build(g => g.LamperPrefab.AddComponent<SpeedBoostParasiteDen>());
        var speed = Put<Powerup_SpeedIncrease>(new Vector3(0, 0, 7), p => { p.duration = 1f; p.initialBoost = 5f; p.degrationCurve = curve; });
        EngineHost.Run(0.5f);
        // The base speed after warm-up is 10, so with initialBoost 5 the pickup gives 10 + 5 = 15.
        Assert.Equal(10f, s.Movement.Speed);
        Assert.True(s.FlyInto(speed.gameObject));
        Assert.Equal(15f, s.Movement.Speed);
        EngineHost.Run(0.5f);
        // Half way through, the curve is at 0.5, giving 10 + 5 × 0.5 = 12.5, which is checked to
        // within 0.1.
        Assert.InRange(s.Movement.Speed, 12.4f, 12.6f);
        EngineHost.Run(0.6f);
        // After 1.1 s in total past the pickup the 1 s boost has ended, and Speed equals
        // currentSpeed again.
        Assert.Equal(s.Movement.currentSpeed, s.Movement.Speed);

        // Drives the parasite directly: Init(duration 1, boost 4, curve), then StartParasite adds
        // the full 4 at once. The component must remove itself after its time.
        var parasite = s.Lamper.gameObject.AddComponent<SpeedUpPowerupComponentParasite>();
        parasite.Init(1f, 4f, curve);
        parasite.StartParasite();
        Assert.Equal(s.Movement.currentSpeed + 4f, s.Movement.Speed);
        EngineHost.Run(1.1f);
        Assert.Equal(s.Movement.currentSpeed, s.Movement.Speed);
        Assert.Null(s.Lamper.GetComponent<SpeedUpPowerupComponentParasite>());
    }

    [Fact]
    public void Shrink_power_up_shrinks_the_lamper_and_its_hitbox_for_its_time()
    {
        // The Hitbox child is added inside EngineHost.Assets() so it is part of the prefab that
        // the lamper is created from, with a radius of 0.4.
        var s = GameplayScene.Build(g => { using (EngineHost.Assets()) GameplayScene.Node("Hitbox", g.LamperPrefab.transform).AddComponent<SphereCollider>().radius = 0.4f; });
        // A one-key curve stays at 0.5 for the whole duration.
        var shrink = Put<Powerup_Shrink>(new Vector3(0, 0, 7), p => { p.duration = 1f; p.degrationCurve = new AnimationCurve(new Keyframe(0, 0.5f)); });
        EngineHost.Run(0.5f);
        Assert.True(s.FlyInto(shrink.gameObject));
        // One extra Step after the pickup lets the scale be applied before it is read.
        EngineHost.Step();
        SphereCollider hitbox = s.Lamper.transform.Find("Hitbox").GetComponent<SphereCollider>();
        Assert.Equal(Vector3.one * 0.5f, s.Lamper.transform.GetChild(0).localScale);
        // The hitbox shrinks by the same factor: 0.4 × 0.5 = 0.2. Both scale and radius are back
        // to full after the 1 s duration.
        Assert.Equal(0.2f, hitbox.radius);
        EngineHost.Run(1f);
        Assert.Equal(Vector3.one, s.Lamper.transform.GetChild(0).localScale);
        Assert.Equal(0.4f, hitbox.radius);
    }

    [Fact]
    public void Rainbow_mode_fades_the_multiplier_in_and_out_and_the_health_slider_follows_life()
    {
        // Rainbow mode is set to last 1 s, so the fade in and fade out both fit inside the Run
        // calls below.
        var s = GameplayScene.Build(g => g.LamperPrefab.GetComponent<LamperLifeHandler>().boostTime = 1f);
        FadeRenderer badge = Make<FadeRenderer>("Badge", f => { f.gameObject.AddComponent<MeshRenderer>(); f.drainAlpha = true; });
        Make<ScoreMultiplierEnabler>("Multiplier", m => m.FadeRenderers = new List<FadeRenderer> { badge });
        Slider slider = Make<Slider>("Health");
        Make<HealthbarTest>("HealthBar", h => h.mySlider = slider);
        // Reads the badge's material alpha, which FadeRenderer with drainAlpha drives.
        float Alpha() => badge.GetComponent<Renderer>().material.color.a;
        EngineHost.Run(0.5f);
        Assert.Equal(0f, Alpha());
        Assert.Equal(15f, slider.maxValue);
        // Adding 10 life starts the boost. The badge is fully shown within 0.5 s and hidden again
        // once the 1 s boost has passed. The slider tracks currentLife at both points.
        s.Life.IncrementLife(10f);
        EngineHost.Run(0.5f);
        Assert.Equal(1f, Alpha());
        Assert.Equal(s.Life.currentLife, slider.value);
        EngineHost.Run(1f);
        Assert.Equal(0f, Alpha());
        Assert.Equal(s.Life.currentLife, slider.value);
    }

    [Fact]
    public void Life_bar_sprites_show_the_boost_then_normal_then_low_life()
    {
        var s = GameplayScene.Build(g =>
        {
            // A drain of 2 per second lowers life fast enough to reach the low state within the 5
            // s that this test runs.
            g.LamperPrefab.GetComponent<LamperLifeHandler>().LifeDrainPerSecond = 2f;
            using (EngineHost.Assets())
                foreach (string type in new[] { "Boost", "Normal", "Low" })
                {
                    // Adds one sprite node per type under the prefab's LifeBar child. Each has a
                    // LifeBarSpriteActivator of that type, and all of them share the boost lines
                    // prefab.
                    GameObject sprite = GameplayScene.Node(type, g.LamperPrefab.transform.Find("LifeBar"));
                    sprite.AddComponent<SpriteRenderer>();
                    LifeBarSpriteActivator activator = sprite.AddComponent<LifeBarSpriteActivator>();
                    activator.myType = type;
                    activator.BoostLinePrefab = g.BoostLines;
                }
        });
        // Lists, comma-joined, the types whose SpriteRenderer is enabled, so exactly one shown
        // sprite reads as one word.
        string Shown() => string.Join(",", s.Lamper.GetComponentsInChildren<LifeBarSpriteActivator>().Where(a => a.GetComponent<SpriteRenderer>().enabled).Select(a => a.myType));
        EngineHost.Run(0.5f);
        // A boost coin followed by a hit on a Plant obstacle starts the boost, the same route the
        // fireball test below uses.
        s.ManualBoost.IncrementBoostCoins();
        Assert.True(s.FlyInto(s.Obstacle("Plant")));
        Assert.Equal("Boost", Shown());
        EngineHost.Run(1.5f);
        Assert.Equal("Normal", Shown());
        EngineHost.Run(3f);
        Assert.Equal("Low", Shown());
        // No log line may mention HandleLowLife while the low sprite is showing.
        Assert.DoesNotContain(Logs, l => l.Contains("HandleLowLife"));
    }

    [Fact]
    public void Laser_beam_stops_at_the_first_collider_ahead()
    {
        // The laser sits at y 2 with unit box colliders at z 6 and 9. Their near faces are at 5.5
        // and 8.5, and the line positions are local to the laser, so y reads 0.
        var laser = Make<Laser>("Laser", l => l.transform.position = new Vector3(0, 2, 0));
        var near = Make<BoxCollider>("Near", b => b.transform.position = new Vector3(0, 2, 6));
        Make<BoxCollider>("Far", b => b.transform.position = new Vector3(0, 2, 9));
        LineRenderer line = laser.GetComponent<LineRenderer>();
        EngineHost.Step();
        Assert.Equal(2, line.positionCount);
        Assert.Equal(Vector3.zero, line.GetPosition(0));
        Assert.Equal(new Vector3(0, 0, 5.5f), line.GetPosition(1));
        // A deactivated collider no longer stops the beam, so the end moves on to the far box at
        // 8.5.
        near.gameObject.SetActive(false);
        EngineHost.Step();
        Assert.Equal(new Vector3(0, 0, 8.5f), line.GetPosition(1));
        // Facing -z nothing is hit, and the beam ends 100 units along its local forward axis.
        laser.transform.rotation = Quaternion.LookRotation(Vector3.back);
        EngineHost.Step();
        Assert.Equal(new Vector3(0, 0, 100), line.GetPosition(1));
    }

    [Fact]
    public void Enemy_hit_in_fireball_mode_shrinks_and_goes_back_to_its_pool()
    {
        var s = GameplayScene.Build(g =>
        {
            // DisableByDistance and a Mesh child are put on the Plant prefab before the scene
            // creates plants from it.
            g.Plant.AddComponent<DisableByDistance>();
            using (EngineHost.Assets()) GameplayScene.Node("Mesh", g.Plant.transform);
        });
        EngineHost.Run(0.5f);
        // One boost coin and then a hit on a plant turns on IsBallin. In that mode the plant gets
        // a "shrink" trigger instead of killing the lamper.
        s.ManualBoost.IncrementBoostCoins();
        GameObject plant = s.Obstacle("Plant");
        Assert.True(s.FlyInto(plant));
        Assert.True(BoostSystem.IsBallin);
        Assert.True(plant.GetComponent<Animator>().IsTriggerSet("shrink"));
        // DoneShrinking is sent by hand. After one Step the plant is inactive and parented under
        // PlantPool.
        plant.SendMessage("DoneShrinking");
        EngineHost.Step();
        Assert.False(plant.activeSelf);
        Assert.Equal("PlantPool", plant.transform.parent.name);
    }

    [Fact]
    public void Lava_traps_and_spiders_go_off_for_the_lamper_only()
    {
        var s = GameplayScene.Build();
        // A 0.1 s mono clip that all four sound-playing traps share, so each can be checked for
        // exactly one play.
        AudioClip hiss = AudioClip.Create("Hiss", 4410, 1, 44100, false);
        // Each trap gets the Animator and AudioSource that its trigger code uses.
        T Trap<T>(float z) where T : Component => Put<T>(new Vector3(0, 0, z), t => { t.gameObject.AddComponent<Animator>(); t.gameObject.AddComponent<AudioSource>(); });
        var fissure = Trap<LavaFissure>(6);
        fissure.LavaEffects = GameplayScene.Node("Effects", fissure.transform);
        // The fissure's particles start stopped, so isPlaying later shows that the fissure started
        // them.
        fissure.LavaEffects.AddComponent<ParticleSystem>().Stop();
        var geyser = Trap<LavaGiezer>(7);
        var spout = Trap<LavaRockSpout>(8);
        var trapdoor = Trap<TrapDoorSpider>(9);
        var jumper = Trap<RandomJumpTrigger>(10);
        var hum = Trap<AudioTrigger>(11);
        var crumble = Put<DestroyOnTrigger>(new Vector3(0, 0, 12));
        geyser.GiezerSound = spout.Sound = trapdoor.BiteSound = hum.Sound = hiss;
        // A loose body placed on the geyser. After 0.3 s the geyser still must not have attacked,
        // so a non-lamper body in its trigger does not set it off.
        Make<Rigidbody>("Rock", r => { r.gameObject.AddComponent<SphereCollider>(); r.transform.position = geyser.transform.position; });
        EngineHost.Run(0.3f);
        Assert.False(geyser.GetComponent<Animator>().IsTriggerSet("attack"));
        // By 1.5 s the lamper has passed z 6 to 12 and every trap has gone off. The
        // DestroyOnTrigger object compares equal to null once destroyed.
        EngineHost.Run(1.2f);
        Assert.True(crumble == null);
        Assert.True(fissure.LavaEffects.GetComponent<ParticleSystem>().isPlaying);
        Assert.All(new Component[] { geyser, spout }, c => Assert.True(c.GetComponent<Animator>().IsTriggerSet("attack")));
        // The spider and the random jumper use "Attack" with a capital letter, while the lava
        // traps use "attack".
        Assert.All(new Component[] { trapdoor, jumper }, c => Assert.True(c.GetComponent<Animator>().IsTriggerSet("Attack")));
        Assert.All(new Component[] { geyser, spout, trapdoor, hum }, c => Assert.Equal(new[] { hiss }, c.GetComponent<AudioSource>().OneShotsPlayed));
    }

    /// <summary>Pools for prefabs a chunk may hold, as the gameplay scene has one per prefab.</summary>
    static void Pools(params GameObject[] prefabs)
    {
        // Names each PoolLogicListener after its prefab plus "Pool", the parent name the pool
        // tests look for (such as LavaRockPool).
        foreach (GameObject prefab in prefabs) Make<PoolLogicListener>(prefab.name + "Pool", p => p.PoolObjectPrefab = prefab);
    }

    [Fact]
    public void Obstacle_passing_the_lampers_fly_by_sensor_plays_its_fly_by_sound()
    {
        AudioClip whoosh = AudioClip.Create("Whoosh", 4410, 1, 44100, false);
        GameplayScene.Build(g =>
        {
            GameObject sensor;
            // The FlyBy sensor is a child of the lamper prefab with a trigger sphere of radius 2.5
            // and the component that plays obstacle sounds.
            using (EngineHost.Assets()) sensor = GameplayScene.Node("FlyBy", g.LamperPrefab.transform);
            sensor.AddComponent<PlayObstacleSoundIfEntered>();
            Sphere(sensor, 2.5f);
        });
        // The rock sits at x = 2, off the lamper's path but within the 2.5 sensor. Its only sound
        // is for the FlyBy cause.
        var rock = Put<Kill>(new Vector3(2, 0, 10), k =>
        {
            k.gameObject.AddComponent<AudioSource>();
            k.Sounds = new[] { new Baselamper.SoundItem { cause = Obstacle.FlyBy, sound = whoosh } };
        });
        EngineHost.Run(0.7f);
        // At 0.7 s the sensor has not reached z 10 yet; by 1.5 s the whoosh has played exactly
        // once.
        Assert.Empty(rock.GetComponent<AudioSource>().OneShotsPlayed);
        EngineHost.Run(0.8f);
        Assert.Equal(new[] { whoosh }, rock.GetComponent<AudioSource>().OneShotsPlayed);
    }

    [Fact]
    public void Lava_launcher_fires_pooled_rocks_that_fly_then_go_back_to_the_pool()
    {
        GameObject rock;
        // The rock is created as an asset and registered with a pool, so the launcher takes it
        // from the pool rather than finding it in the scene.
        using (EngineHost.Assets()) (rock = new GameObject("LavaRock")).AddComponent<Projectile>();
        Make<PoolDictionary>("Pools");
        Pools(rock);
        // Each shot flies straight up at 10 units per second with no gravity, lives 0.5 s, and a
        // new one is fired every second.
        var launcher = Put<LavalProjectile>(Vector3.zero, l =>
        {
            l.Projectiles = new[] { rock };
            l.Direction = Vector3.up;
            l.LaunchSpeed = 10f;
            l.Gravity = 0f;
            l.LifeTime = 0.5f;
            l.frequency = 1f;
        });
        // A body at the origin is inside the launcher's trigger, which starts the firing.
        var lamper = Make<Rigidbody>("Lamper", r => r.gameObject.AddComponent<SphereCollider>());
        EngineHost.Run(0.35f);
        Projectile fired = UnityEngine.Object.FindObjectOfType<Projectile>();
        Assert.Same(launcher.transform, fired.transform.parent);
        // The shot is parented to the launcher, and its height is compared to 2 at zero decimal
        // places.
        Assert.Equal(2f, fired.transform.localPosition.y, 0);
        EngineHost.Run(0.5f);
        // After LifeTime the rock is deactivated and returned under LavaRockPool. By the next shot
        // the same object is reused under the launcher.
        Assert.False(fired.gameObject.activeSelf);
        Assert.Equal("LavaRockPool", fired.transform.parent.name);
        EngineHost.Run(0.3f);
        Assert.True(fired.gameObject.activeSelf);
        Assert.Same(launcher.transform, fired.transform.parent);

        // Entering again keeps the one firing loop at its rate.
        lamper.transform.position = new Vector3(0, 0, 10);
        // Steps once with the body out of range and then puts it back, so the trigger is entered a
        // second time.
        EngineHost.Step();
        lamper.transform.position = Vector3.zero;
        EngineHost.Run(0.3f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Projectile>());
    }

    [Fact]
    public void Tech_block_walls_slide_to_their_destination_when_a_sensor_is_entered()
    {
        // Set inside the Make callback, which has run by the time the assertions read it.
        Wall wall = null;
        Make<TechBlock>("TechBlock", b =>
        {
            // The sensor sits 5 units ahead of the block, where the body is moved later.
            GameObject sensor = GameplayScene.Node("Sensor", b.transform, new Vector3(0, 0, 5));
            Sphere(sensor);
            sensor.AddComponent<ColliderScript>();
            wall = GameplayScene.Node("Wall", b.transform).AddComponent<Wall>();
            wall.Destination = new Vector3(2, 0, 0);
        });
        var body = Make<Rigidbody>("Lamper", r => r.gameObject.AddComponent<SphereCollider>());
        EngineHost.Run(0.5f);
        // With no body in the sensor the wall stays at its start.
        Assert.Equal(Vector3.zero, wall.transform.localPosition);
        body.transform.position = new Vector3(0, 0, 5);
        EngineHost.Run(0.5f);
        // Half a second after entry the wall is about half way to x = 2, and 1.1 s after entry it
        // is there and Idle.
        Assert.Equal(1f, wall.transform.localPosition.x, 1);
        EngineHost.Run(0.6f);
        Assert.Equal(new Vector3(2, 0, 0), wall.transform.localPosition);
        Assert.Equal(Wall.State.Idle, wall.CurrentState);
    }

    [Fact]
    public void Secret_rock_stared_at_for_three_seconds_toggles_debug_mode()
    {
        // DebugMode is static, so it is reset before the test and toggling is measured from false.
        SecretRock.DebugMode = false;
        var rock = Make<SecretRock>("SecretRock", r => r.gameObject.AddComponent<MeshRenderer>());
        NotificationEvent Target(GameObject target) => new NotificationEvent("Target") { ["Target"] = target };
        // Two seconds of gaze, then 1.5 s looking away: 3.5 s in total but not in one stretch, so
        // nothing toggles.
        Send("Logic", Target(rock.gameObject));
        EngineHost.Run(2f);
        Send("Logic", Target(null));
        EngineHost.Run(1.5f);
        Assert.False(SecretRock.DebugMode);
        Send("Logic", Target(rock.gameObject));
        // 3.1 s of unbroken gaze passes the 3 s mark and toggles DebugMode.
        EngineHost.Run(3.1f);
        Assert.True(SecretRock.DebugMode);
        Assert.Equal(254f, rock.GetComponent<Renderer>().material.color.b);
    }

    [Fact]
    public void Teleport_moves_the_world_back_and_the_offset_of_its_turn_resets()
    {
        List<CustomEvent> logic = Listen("Logic");
        var world = Make<Teleport>("World");
        // Each road writes its offset into the material's "_Offset" vector on the first Step. The
        // id decides which teleport clears it.
        OffsetModifier Offset(int id) => Make<OffsetModifier>("Road" + id, o =>
        {
            o.gameObject.AddComponent<MeshRenderer>();
            o.offset = new Vector4(1, 2, 3, 0);
            o.id = id;
        });
        OffsetModifier first = Offset(0), second = Offset(1);
        EngineHost.Step();
        Assert.Equal(new Vector4(1, 2, 3, 0), first.GetComponent<Renderer>().material.GetVector("_Offset"));
        // At z 63.5 no teleport happens and nothing is logged. At 64.5 the world jumps to (40, 0,
        // 0.5), which means z drops by 64.
        world.transform.position = new Vector3(0, 0, 63.5f);
        EngineHost.Step();
        Assert.Empty(logic);
        world.transform.position = new Vector3(0, 0, 64.5f);
        EngineHost.Step();
        Assert.Equal(new Vector3(40, 0, 0.5f), world.transform.position);
        Assert.True(Has(logic, "Teleported"));
        // The first teleport clears road 0 only. After another 65 units the second teleport clears
        // road 1.
        Assert.Equal(Vector4.zero, first.GetComponent<Renderer>().material.GetVector("_Offset"));
        Assert.Equal(new Vector4(1, 2, 3, 0), second.GetComponent<Renderer>().material.GetVector("_Offset"));
        world.transform.position += new Vector3(0, 0, 65);
        EngineHost.Step();
        Assert.Equal(Vector4.zero, second.GetComponent<Renderer>().material.GetVector("_Offset"));
    }

    [Fact]
    public void Marker_moves_before_the_next_chunk_exit_once_speed_and_difficulty_are_ready()
    {
        var s = GameplayScene.Build();
        var marker = Make<MoveOnChunkExit>("Marker", m =>
        {
            m.increaseMarker = GameplayScene.Node("Up", m.transform);
            m.decreaseMarker = GameplayScene.Node("Down", m.transform);
        });
        // After 2.6 s of gameplay the marker is expected at z 55, with the increase marker shown
        // and the decrease marker hidden.
        EngineHost.Run(2.6f);
        Assert.Equal(new Vector3(0, 0, 55), marker.transform.position);
        Assert.True(marker.increaseMarker.activeSelf);
        Assert.False(marker.decreaseMarker.activeSelf);
    }

    [Fact]
    public void Segment_sensors_are_on_only_near_the_lamper()
    {
        // The segment sits at z 100 with a Sensors child whose active state is checked.
        var segment = Make<SegmentHelper>("Segment", h => { h.transform.position = new Vector3(0, 0, 100); GameplayScene.Node("Sensors", h.transform); });
        // Sends the same Distance notification that movement code sends, carrying the lamper's
        // position.
        void At(float z) => Send("PlayerMovement", new NotificationEvent("Distance") { ["LamperPosition"] = new Vector3(0, 0, z) });
        // 50 units from the segment the sensors are off; 30 units away they are on.
        At(50);
        Assert.False(segment.transform.GetChild(0).gameObject.activeSelf);
        At(70);
        Assert.True(segment.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void Darkness_at_the_end_holds_the_fog_black_and_lava_fades_the_light_out()
    {
        GameplayScene.Build();
        Make<CauseDarknessAtEnd>("End");
        var sun = Make<DisableForLava>("Sun", d => { d.gameObject.AddComponent<Light>(); d.fadeFactor = 2f; });
        EngineHost.Run(2.6f);
        // After 2.6 s the end darkness holds the fog colour at black.
        Assert.Equal(Color.black, RenderSettings.fogColor);
        Send("LightChange", new CustomEvent("LightChange") { ["ChunkType"] = AbstractChunk.ChunkType.Lava });
        EngineHost.Run(0.3f);
        // The range around 0.4 fits a light fading from 1 at fadeFactor 2 per second for 0.3 s. It
        // is out by 0.6 s, and back at 1 within 0.6 s of a Forest chunk.
        Assert.InRange(sun.GetComponent<Light>().intensity, 0.3f, 0.5f);
        EngineHost.Run(0.3f);
        Assert.Equal(0f, sun.GetComponent<Light>().intensity);
        Send("LightChange", new CustomEvent("LightChange") { ["ChunkType"] = AbstractChunk.ChunkType.Forest });
        EngineHost.Run(0.6f);
        Assert.Equal(1f, sun.GetComponent<Light>().intensity);
    }

    [Fact]
    public void Touching_the_unlock_chunks_lamper_frees_it_and_saves_it_as_revealed()
    {
        List<CustomEvent> ui = Listen("UI");
        // stand is assigned inside the Build callback, where the prefab copies are made.
        GameObject slot = RescueSlot(), stand = null;
        var s = GameplayScene.Build(g =>
        {
            g.LamperPrefab.GetComponent<LamperLifeHandler>().LifeDrainPerSecond = 0f;
            GameObject env;
            using (EngineHost.Assets())
            {
                // DefaultLamper is an empty prefab. It is placed in the copied environment and
                // serves as the unlock helper's ReplacementPrefab.
                stand = new GameObject("DefaultLamper");
                env = (GameObject)UnityEngine.Object.Instantiate(g.EnvA);
                env.name = "EnvUnlock";
            }
            // Removes the second sequence and adds the stand at z 10 to the first, so the unlock
            // chunk has one known layout.
            env.GetComponent<WrapperSequenceLogic>().sequences.RemoveAt(1);
            env.GetComponent<WrapperSequenceLogic>().sequences[0].DesignObstaclePrefabs.Add(new ObstacleObject { Position = new Vector3(0, 0, 10), ObstaclePrefabs = { stand } });
            env.AddComponent<CharacterUnlockHelper>().ReplacementPrefab = stand;
            g.UnlockChunk.GetComponent<Chunk>().EnvironmentsOptions[0] = env.GetComponent<Environment>();
            Pools(env, stand, slot);
        });
        // The Fox slot is offered only for Forest at difficulty 1, with a 100 percent chance, so
        // the unlock chunk is sure to hold it.
        s.Unlocks.LamperUnlocks.Add(new CharacterUnlockHandler.LamperUnlock
        {
            UnlockableLamper = slot,
            type = AbstractChunk.ChunkType.Forest,
            AvailableInDifficulties = new List<CharacterUnlockHandler.DifficultyAndPercentage> { new CharacterUnlockHandler.DifficultyAndPercentage { Difficulty = 1, Percentage = 100 } },
        });
        var text = Make<ModifyRescueTextListener>("RescueText", t => t.gameObject.AddComponent<TextMesh>());
        // Waits up to 10 s for a LamperInRange to appear and fails if none does.
        Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<LamperInRange>() != null, 10f));
        GameObject fox = UnityEngine.Object.FindObjectOfType<LamperInRange>().gameObject;
        Assert.Equal("UnlockChunk", fox.transform.root.name);
        Assert.False(PlayerData.isLamperRevealed("Fox"));

        // FlyInto gets a 10 s limit here, as the rescue target lies further ahead than the pickups
        // in the other tests.
        Assert.True(s.FlyInto(fox, 10f));
        Assert.True(PlayerData.isLamperRevealed("Fox"));
        // The rescue text is expected to read "Fox:", the cage under the fox's parent opens, and
        // the fox plays its flourish.
        Assert.Equal("Fox:", text.GetComponent<TextMesh>().text);
        Assert.Contains(ui, e => (string)e["Channel"] == "RescuedLamper");
        Assert.True(fox.transform.parent.GetComponent<Animator>().IsTriggerSet("Open the Cage"));
        Assert.True(fox.GetComponent<Animator>().IsTriggerSet("flourish"));
        EngineHost.Run(0.6f);
        // 0.6 s later the freed fox is expected at scale 3 and one local position up by 2.
        Assert.Equal(new Vector3(3, 3, 3), fox.transform.localScale);
        Assert.Equal(new Vector3(0, 2, 0), fox.transform.localPosition);
    }

    [Fact]
    public void Rescue_slot_shows_a_jewel_in_place_of_a_revealed_lamper()
    {
        GameObject prefab = RescueSlot();
        var first = (GameObject)UnityEngine.Object.Instantiate(prefab);
        var empty = Make<LamperInLamp>("EmptyLantern", l => l.gameObject.AddComponent<Animator>());
        EngineHost.Step();
        // Before the reveal, the slot's first child is the trapped fox.
        Assert.Equal("FoxInLantern(Clone)", first.transform.GetChild(0).name);
        // The rescue notice also reaches a lantern with no trapped lamper, which stays shut.
        Send("RevealLamper", new NotificationEvent("RevealLamper") { ["RevealLamper"] = "Fox(Clone)" });
        Assert.True(PlayerData.isLamperRevealed("Fox"));
        Assert.False(empty.GetComponent<Animator>().IsTriggerSet("Open the Cage"));
        // The swap to a jewel is expected after about 10 s: not at 9.8 s, but by 10.2 s.
        EngineHost.Run(9.8f);
        Assert.Equal("FoxInLantern(Clone)", first.transform.GetChild(0).name);
        EngineHost.Run(0.4f);
        Assert.Equal("Jewel(Clone)", first.transform.GetChild(0).name);

        var next = (GameObject)UnityEngine.Object.Instantiate(prefab);
        EngineHost.Step();
        // Once Fox is revealed, a new slot starts with the jewel, one unit above its parent.
        Assert.Equal("Jewel(Clone)", next.transform.GetChild(0).name);
        Assert.Equal(Vector3.up, next.transform.GetChild(0).localPosition);
    }
}
