using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gameplay scene (GameplayScene) with what its HUD, death screen and pause screen hold, as the scene joins them:
/// the lamper scores 100 a chunk and cries out on death (SoundOnDeath); the sensor camera is the main camera, with a left-eye camera, the gaze
/// cursor and LookingAtDeathUI; the death messages (Plant, Spike); the high-score table; the screen cover whose fade
/// listener loads through the level loader, and the LoadSceneHandler that a trigger calls for "LoadScene" on
/// "LevelSwitch". HUD (DeathDisabled): score, coins, jewels, the distance milestone (every 10), difficulty sprites,
/// a fading hint (HideOnDeath) and a dimmed frame (FadeOnLookAtDeathUI); UIManager's three panels. Death screen
/// (DeathActivated, DeathScreenPositioner): the space link, and the board (DeathUIAnimatorPlayer) with the cause
/// message over two lines, the rows distance ×1, sparks ×10 and enemies ×100 with their total, the death score count,
/// the new and total coins and jewels (the total jewels twice, one copy per eye, only one with emission), the
/// continue button (gaze selectable, fill speaker, sprite switcher), try again and back to menu; the continue price
/// shown on death (EnableChildrenOnDeath). Pause: PauseManager and the pause screen (PauseActivated) with a
/// pause-proof fading menu.
/// </summary>
public class DeathScene
{
    public GameplayScene Game;
    public GameObject Hud, Hint, Frame, DeathScreen, Board, Continue, TryAgain, BackToMenu, PauseScreen, PauseMenu;
    public TextMesh Score, Coins, Jewels, Milestone, Message, Message2, Distance, Sparks, Enemies, Total, NewCoins, NewJewels,
        TotalCoins, TotalJewels, OtherEyeJewels, Price, Cost;
    public GameObject CoinPanel, DistancePanel, ScorePanel, Difficulty;
    public Transform Left;

    /// <summary>Builds the gameplay scene with these objects in the current world.</summary>
    public static DeathScene Build(Action<GameplayScene> tweak = null)
    {
        var game = GameplayScene.Build(g =>
        {
            g.LamperPrefab.AddComponent<SoundOnDeath>();
            var bodies = g.LamperPrefab.GetComponent<DetectLamper>().lampers;
            for (int i = 0; i < bodies.Count; i++) bodies[i] = new DetectLamper.LamperComponents { name = bodies[i].name, body = bodies[i].body, NegativeSounds = new[] { Ouch } };
            g.LamperPrefab.GetComponent<DefaultLamper>().ScoreSelectionMechanic.ByChunksCompleted = true;
            g.LamperPrefab.GetComponent<LamperScoreTracker>().ScoreGivenByChunks = 100;
            tweak?.Invoke(g);
        });
        var s = new DeathScene { Game = game };
        s.Make();
        return s;
    }

    /// <summary>Loads it as "Gameplay" (build index 3); each later load of the scene builds it again into Latest.</summary>
    public static DeathScene Latest;
    public static DeathScene Load(Action<GameplayScene> tweak = null)
    {
        EngineHost.RegisterScene("Gameplay", () => Latest = Build(tweak));
        EngineHost.LoadScene(3);
        return Latest;
    }

    public static readonly AudioClip Ouch = AudioClip.Create("Ouch", 100, 1, 44100, false);

    static GameObject Obj(string name, Transform parent, Action<GameObject> fill = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        fill?.Invoke(go);
        go.SetActive(true);
        return go;
    }

    static TextMesh Text(string name, Transform parent, Action<GameObject> fill = null)
    {
        return Obj(name, parent, g => { g.AddComponent<TextMesh>(); g.AddComponent<MeshRenderer>(); g.AddComponent<AudioSource>(); fill?.Invoke(g); }).GetComponent<TextMesh>();
    }

    static void Trigger(GameObject go, string channel, string key, string value, string method, string argument)
    {
        var t = go.AddComponent<Norlanor.Framework.GeneralCustomEventTrigger>();
        t.TriggerChannel = channel; t.TriggerKey = key; t.TriggerValue = value; t.MethodName = method; t.ArgumentKey = argument;
    }

    void Make()
    {
        Transform sensor = Game.Sensor;
        sensor.gameObject.tag = "MainCamera";
        sensor.gameObject.AddComponent<LookingAtDeathUI>();
        Left = Obj("Left", sensor, g => { g.tag = "CameraLeft"; g.AddComponent<Camera>(); }).transform;
        Obj("Cursor", sensor, g => { g.transform.localPosition = new Vector3(0, 0, 2); g.AddComponent<Animator>(); g.AddComponent<CursorNewer>(); });

        if (DeathCauseDictionary.Instance == null)
            Obj("DeathCauses", null, g => g.AddComponent<DeathCauseDictionary>().deathCauseParentList = new List<DeathCauseDictionary.PrefabParent>
            {
                new DeathCauseDictionary.PrefabParent("Plant", new List<string> { "Eaten by a hungry plant, who would have thought" }),
                new DeathCauseDictionary.PrefabParent("Spike", new List<string> { "Spiked!\nWatch out" }),
            });
        if (ScoreManager.instance == null) Obj("Scores", null, g => g.AddComponent<ScoreManager>());
        Obj("Cover", null, g => { g.AddComponent<MeshRenderer>(); g.AddComponent<FadeRenderer>().drainAlpha = true; g.AddComponent<FadeStartListener>(); });
        Obj("Loader", null, g =>
        {
            g.AddComponent<LevelLoader>().Levels = new List<string> { "MainMenu" };
            Trigger(g, "LevelLoader", "Action", "Start", "Load", "Destination");
            g.AddComponent<LoadSceneHandler>();
            var t = g.AddComponent<GeneralCustomEventTrigger>();
            t.TriggerChannel = "LevelSwitch"; t.TriggerKey = "Notification"; t.TriggerValue = "LoadScene";
            t.TriggerMethodName = "HandleLoadScene"; t.ArgumentKey = "LoadScene";
        });

        // HUD
        Hud = Obj("HUD", null, g => g.AddComponent<DeathDisabled>());
        Score = Text("Score", Hud.transform, g => { g.AddComponent<LerpScale>(); g.AddComponent<DisplayScore>(); });
        Coins = Text("Coins", Hud.transform, g => g.AddComponent<CoinBasicDisplay>());
        Jewels = Text("Jewels", Hud.transform, g => g.AddComponent<CrystalBasicDisplay>());
        Milestone = Text("Milestone", Hud.transform, g =>
        {
            g.AddComponent<FadeRenderer>().drainAlpha = true;
            var c = g.AddComponent<DistanceCheckpointer>();
            c.MilestoneIntervals = 10;
            c.textMesh = g.GetComponent<TextMesh>();
        });
        GameObject step;
        using (EngineHost.Assets()) { step = new GameObject("Step"); step.AddComponent<SpriteRenderer>(); }
        Difficulty = Obj("Difficulty", Hud.transform, g =>
        {
            var d = g.AddComponent<DifficultySpriteHandler>();
            d.difficultySpritePrefab = step;
            d.centerPos = Obj("Center", g.transform).transform;
            d.inactiveSprColour = Color.gray;
        });
        Hint = Obj("Hint", null, g =>
        {
            Obj("Arrow", g.transform, a => { a.AddComponent<MeshRenderer>(); a.AddComponent<FadeRenderer>().drainAlpha = true; });
            g.AddComponent<HideOnDeath>().VisibleAtStartup = true;
        });
        Frame = Obj("Frame", null, g =>
        {
            g.AddComponent<MeshRenderer>();
            g.AddComponent<FadeRenderer>().drainAlpha = true;
            g.AddComponent<MidnightMayhem.Component.FadeOnLookAtDeathUI>();
        });
        GameObject panels = Obj("UI", null, g => g.AddComponent<UIManager>());
        CoinPanel = Obj("CoinPanel", panels.transform, g => g.tag = "coinPanel");
        DistancePanel = Obj("DistancePanel", panels.transform, g => g.tag = "distancePanel");
        ScorePanel = Obj("ScorePanel", panels.transform, g => g.tag = "scorePanel");

        // Death screen
        DeathScreen = Obj("DeathScreen", null, g => { g.AddComponent<DeathActivated>(); g.AddComponent<DeathScreenPositioner>().Channel = "Death"; });
        Obj("Link", DeathScreen.transform, g => g.AddComponent<SpaceLink>());
        Board = Obj("Board", DeathScreen.transform, g => { g.AddComponent<Animator>(); g.AddComponent<DeathUIAnimatorPlayer>(); });
        Transform b = Board.transform;
        Message2 = Text("Message2", b);
        Message = Text("Message", b, g => g.AddComponent<DeathCauseListener>().secondLineObject = Message2.gameObject);
        Distance = Text("Distance", b, g => g.AddComponent<ScoreScreenDistance>().ScoreMultiplier = 1);
        Sparks = Text("Sparks", b, g => g.AddComponent<ScoreScreenSparks>().ScoreMultiplier = 10);
        Enemies = Text("Enemies", b, g => g.AddComponent<ScoreScreenEnemies>().ScoreMultiplier = 100);
        Total = Text("Total", b, g => g.AddComponent<TotalScore>().ScoreReference = new List<ScoreScreenRow>
            { Distance.GetComponent<ScoreScreenRow>(), Sparks.GetComponent<ScoreScreenRow>(), Enemies.GetComponent<ScoreScreenRow>() });
        Text("Count", b, g => g.AddComponent<DisplayDeathScore>().Channel = "Death");
        NewCoins = Text("NewCoins", b, g => g.AddComponent<UpdateNewCoins>());
        TotalCoins = Text("TotalCoins", b, g => g.AddComponent<UpdateTotalCoins>());
        NewJewels = Text("NewJewels", b, g => g.AddComponent<UpdateNewJewels>());
        TotalJewels = Text("TotalJewels", b, g => g.AddComponent<UpdateTotalJewels>());
        OtherEyeJewels = Text("OtherEyeJewels", b, g => g.AddComponent<UpdateTotalJewels>().EmittionEnabled = false);
        Obj("ContinueGroup", b, group =>
        {
            Continue = Obj("Continue", group.transform, g =>
            {
                g.AddComponent<BoxCollider>();
                g.AddComponent<SpriteRenderer>();
                g.AddComponent<AudioSource>();
                g.AddComponent<HoverSwitchSprite>();
                g.AddComponent<CursorSelectionDisapprover>();
                g.AddComponent<ContinueFillSpeaker>();
                g.AddComponent<CursorSelectable>().reportKey = "continue_button";
                g.AddComponent<SelectContinue>().Options = new List<string> { "Yup" };
            });
            var switcher = group.AddComponent<CantContinueSpriteSwitcher>();
            switcher.ContinueBackgroundObject = Continue;
            switcher.ContinueCostText = Price = Text("Price", group.transform, g => g.AddComponent<DisplayCoinRequiredToContinue>());
        });
        TryAgain = Obj("TryAgain", b, g => g.AddComponent<SelectTryAgain>().Options = new List<string> { "Yup" });
        BackToMenu = Obj("BackToMenu", b, g =>
        {
            var m = g.AddComponent<SelectBackToMenu>();
            m.Options = new List<string> { "Yup" };
            m.MainMenuTarget = "MainMenu";
        });
        Obj("CostHolder", null, g =>
        {
            Cost = Text("Cost", g.transform, c => c.AddComponent<UpdateContinueCost>().ShardImageObject = Obj("Shard", c.transform).transform);
            g.AddComponent<EnableChildrenOnDeath>();
        });

        // Pause
        Obj("PauseManager", null, g => g.AddComponent<PauseManager>());
        PauseScreen = Obj("PauseScreen", null, g => g.AddComponent<PauseActivated>());
        PauseMenu = Obj("Menu", PauseScreen.transform, g => { g.AddComponent<MeshRenderer>(); g.AddComponent<FadeRendererPauseProof>().drainAlpha = true; });
    }
}
