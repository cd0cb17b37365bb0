using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The gameplay scene as the game joins it: a camera wrapper (tag MainCameraWrapper) whose Sensor child holds the
/// PathingCamera and Camera, GamePlayInitialization with the lamper prefab, LevelCreator (one forest level of 1 + 1 + 1
/// chunks, window 1 back + current + 2 ahead) over ChunkA and ChunkB, with CharacterUnlockHandler offering
/// UnlockChunk (no unlocks listed), the pools (PoolDictionary), ObstacleDictionary, AudioManager, Fog and a
/// FollowPosition follower. The lamper (tag Player) carries DefaultLamper, LamperMovement (speed 10), LamperLifeHandler
/// (10 life, 1 a second), BoostSystem (boost bar 15, boost lines with a DestroyListener), ManualBoost,
/// LamperScoreTracker, LamperSpeedAndDifficultyHandler, DetectLamper, the AnimateShardText child, the Shield, Magnet and
/// Armor children and a LifeBarHelper. Chunks are 20 long on z with walls at x = ±5; each environment's obstacle
/// sequence of difficulty 0 holds a Spike at x = 3 and a biting Plant (an enemy, ShrinkScript) at x = -3, off the
/// lamper's straight path along x = 0. Prefabs can be changed in the tweak given to Build/Load, before anything is live.
/// </summary>
public class GameplayScene
{
    public const float ChunkLength = 20f;
    public static readonly Color ForestFog = new Color(0.2f, 0.4f, 0.3f, 1f);

    // Prefabs (assets).
    public GameObject LamperPrefab, ChunkA, ChunkB, UnlockChunk, EnvA, EnvB, Spike, Plant, Cover, Rock, BoostLines;
    public AudioClip Song;
    /// <summary>Changes the LevelCreator's fields before it wakes (set it in the tweak).</summary>
    public Action<LevelCreator> LevelSettings;

    // The live scene.
    public GameObject CameraWrapper;
    public Transform Sensor;
    public PathingCamera PathingCamera;
    public LevelCreator Level;
    public CharacterUnlockHandler Unlocks;
    public FollowPosition Follower;

    public DefaultLamper Lamper { get { return (DefaultLamper)Baselamper.Instance; } }
    public LamperMovement Movement { get { return Lamper.GetComponent<LamperMovement>(); } }
    public LamperLifeHandler Life { get { return Lamper.GetComponent<LamperLifeHandler>(); } }
    public LamperScoreTracker Score { get { return Lamper.GetComponent<LamperScoreTracker>(); } }
    public BoostSystem Boost { get { return Lamper.GetComponent<BoostSystem>(); } }
    public ManualBoost ManualBoost { get { return Lamper.GetComponent<ManualBoost>(); } }
    public Chunk CurrentChunk { get { return (Chunk)Level.CurrentChunk; } }

    /// <summary>
    /// Builds the scene in the current world, for the character chosen in the menu ("Ember" or "Nova"), from the
    /// forest start; the scripts' Start runs on the first step.
    /// </summary>
    public static GameplayScene Build(Action<GameplayScene> tweak = null, string character = "Ember")
    {
        PersistantData.Instance["CharacterName"] = character;
        PersistantData.Instance["StartLevelType"] = "Forest";
        LayerMask.SetLayerName(8, "Chunk");
        LayerMask.SetLayerName(9, "Environment");
        LayerMask.SetLayerName(10, "LamperUnlock");
        LayerMask.SetLayerName(11, "Collectable");
        Baselamper.isAlive = true;
        BoostSystem.IsBallin = BoostSystem.IsFabulous = false;
        var s = new GameplayScene();
        using (EngineHost.Assets()) s.MakePrefabs();
        tweak?.Invoke(s);
        s.MakeScene();
        return s;
    }

    /// <summary>Loads the scene as that build index (3 is "Gameplay", 1 "Tutorial"), as Application.LoadLevel would.</summary>
    public static GameplayScene Load(Action<GameplayScene> tweak = null, string character = "Ember", int buildIndex = 3)
    {
        GameplayScene scene = null;
        EngineHost.RegisterScene(Program.BuildOrder[buildIndex], () => scene = Build(tweak, character));
        EngineHost.LoadScene(buildIndex);
        return scene;
    }

    /// <summary>The player's head: turns the sensor the lamper steers by.</summary>
    public void Look(Vector3 direction) { Sensor.rotation = Quaternion.LookRotation(direction); }

    /// <summary>
    /// Looks at the target (which has a collider) each frame until the lamper touches it or dies, then one more frame
    /// for the trigger messages, and looks ahead again; returns whether it got there.
    /// </summary>
    public bool FlyInto(GameObject target, float seconds = 4f)
    {
        Bounds Of(GameObject g) { return g.GetComponent<Collider>().bounds; }
        bool touched = EngineHost.RunUntil(() =>
        {
            if (Of(Lamper.gameObject).Intersects(Of(target))) return true;
            if (Baselamper.isAlive) Look(target.transform.position - Lamper.transform.position);
            return !Baselamper.isAlive;
        }, seconds);
        EngineHost.Step();
        Look(Vector3.forward);
        return touched;
    }

    /// <summary>The obstacle of that name in the current chunk's environment.</summary>
    public GameObject Obstacle(string name)
    {
        return CurrentChunk.Environment.GetComponent<WrapperSequenceLogic>().currentSequence.First(o => o != null && o.name == name);
    }

    /// <summary>Chunk instances now in the world (not back in a pool), oldest first.</summary>
    public List<Chunk> ChunksInWorld()
    {
        return UnityEngine.Object.FindObjectsOfType<Chunk>().Where(c => c.transform.parent == null).OrderBy(c => c.transform.position.z).ToList();
    }

    public static GameObject Node(string name, Transform parent = null, Vector3 position = default(Vector3), string tag = null, int layer = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        if (tag != null) go.tag = tag;
        go.layer = layer;
        return go;
    }

    /// <summary>Adds a component as a scene loads it: fields set before Awake.</summary>
    static T Wake<T>(GameObject go, Action<T> setup) where T : Component
    {
        go.SetActive(false);
        T component = go.AddComponent<T>();
        setup(component);
        go.SetActive(true);
        return component;
    }

    static T Box<T>(GameObject go, Vector3 size, bool trigger) where T : Component
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    void MakePrefabs()
    {
        Song = AudioClip.Create("ForestSong", 44100, 1, 44100, false);
        Cover = Node("Cover");
        Rock = Node("Rock");
        BoostLines = Node("boostLines__PSYS");
        BoostLines.AddComponent<DestroyListener>();

        Spike = Node("Spike");
        Box<Kill>(Spike, Vector3.one, true).DictionaryOverrideKey = "Spike";
        Plant = Node("Plant");
        Box<Kill>(Plant, Vector3.one, true).DictionaryOverrideKey = "Plant";
        Plant.AddComponent<ShrinkScript>().isEnemy = true;
        Plant.AddComponent<Animator>();
        Plant.AddComponent<AudioSource>();
        Plant.AddComponent<BitingPlant>();

        EnvA = Environment("EnvA");
        EnvB = Environment("EnvB");
        ChunkA = Chunk("ChunkA", EnvA);
        ChunkB = Chunk("ChunkB", EnvB);
        UnlockChunk = Chunk("UnlockChunk", EnvA);
        LamperPrefab = MakeLamper();
    }

    GameObject Environment(string name)
    {
        GameObject env = Node(name, null, default(Vector3), null, 9);
        env.AddComponent<Environment>();
        env.AddComponent<WrapperSequenceLogic>().sequences = new List<ObstacleSequence>
        {
            Sequence(0, new ObstacleObject { Position = new Vector3(3, 0, 10), ObstaclePrefabs = { Spike } },
                        new ObstacleObject { Position = new Vector3(-3, 0, 12), ObstaclePrefabs = { Plant } }),
            Sequence(1, new ObstacleObject { Position = new Vector3(3, 0, 8), ObstaclePrefabs = { Spike } }),
        };
        foreach (float x in new[] { -5.5f, 5.5f }) Box<Transform>(Node("Wall", env.transform, new Vector3(x, 0, 10), null, 9), new Vector3(1, 10, 20), false);
        Node("Lantern", env.transform, new Vector3(0, 4, 10)).AddComponent<Pointer>().target = Rock;
        return env;
    }

    static ObstacleSequence Sequence(int difficulty, params ObstacleObject[] obstacles)
    {
        return new ObstacleSequence { Difficulty = difficulty, Name = "Difficulty" + difficulty, DesignObstaclePrefabs = obstacles.ToList() };
    }

    GameObject Chunk(string name, GameObject environment)
    {
        GameObject root = Node(name, null, default(Vector3), null, 8);
        Chunk chunk = root.AddComponent<Chunk>();
        chunk.EnvironmentsOptions.Add(environment.GetComponent<Environment>());
        chunk.entryPoint = Node("Entry", root.transform);
        chunk.exitPoint = Node("Exit", root.transform, new Vector3(0, 0, ChunkLength));
        chunk.FogColor = ForestFog;
        Box<ExitLogicSpeaker>(Node("ExitTrigger", root.transform, new Vector3(0, 0, ChunkLength), "Exit", 8), new Vector3(10, 10, 1), true);
        return root;
    }

    GameObject MakeLamper()
    {
        GameObject lamper = Node("Lamper", null, default(Vector3), "Player");
        lamper.AddComponent<SphereCollider>().radius = 0.5f;
        lamper.AddComponent<Rigidbody>();
        lamper.AddComponent<Animator>();
        lamper.AddComponent<AudioSource>();
        lamper.AddComponent<LamperSounds>();

        DetectLamper detect = lamper.AddComponent<DetectLamper>();
        detect.DefaultLamperName = "Ember";
        foreach (string name in new[] { "Ember", "Nova" })
        {
            GameObject body = Node(name + "Body");
            Node("Center", Node("Root", body.transform).transform, new Vector3(0, name == "Ember" ? 0.2f : 0.4f, 0));
            detect.lampers.Add(new DetectLamper.LamperComponents { name = name, body = body });
        }

        GameObject shards = Node("ShardText", lamper.transform);
        shards.AddComponent<AnimateShardText>();
        shards.AddComponent<Animation>();
        Node("Amount", shards.transform).AddComponent<TextMesh>();
        GameObject shard = Node("Shard", shards.transform);
        shard.AddComponent<SpriteRenderer>();
        shard.AddComponent<FadeRenderer>();
        foreach (string tag in new[] { "Shield", "Magnet", "Armor" }) Node(tag, lamper.transform, default(Vector3), tag).SetActive(false);
        Node("LamperEffects", lamper.transform);
        Node("Target", lamper.transform, default(Vector3), "LamperTarget");

        GameObject bar = Node("LifeBar", lamper.transform, new Vector3(0, -1, 0));
        bar.AddComponent<MeshRenderer>();
        LifeBarHelper lifeBar = bar.AddComponent<LifeBarHelper>();
        lifeBar.NormalBar = new Material(Shader.Find("LifeBar")) { name = "NormalBar" };
        lifeBar.RainbowBar = new Material(Shader.Find("LifeBar")) { name = "RainbowBar" };
        lifeBar.BarWidths.AddRange(new[] { 0.2f, 0.2f, 0.2f, 0.2f });
        lifeBar.baseSpeed = 1f;

        GameObject center = Node("BoostCenter", lamper.transform, new Vector3(0, 1, 0));
        center.AddComponent<SpriteRenderer>();
        GameObject coinIcon = Node("BoostCoin");
        coinIcon.AddComponent<SpriteRenderer>();

        lamper.AddComponent<DefaultLamper>();
        LamperMovement movement = lamper.AddComponent<LamperMovement>();
        movement.LamperStats.Speed = new LamperMovement.MinMax { min = 10, max = 12 };
        movement.LamperStats.Steering = 1f;
        movement.SpeedCap = 30f;
        lamper.AddComponent<LamperLifeHandler>();
        BoostSystem boost = lamper.AddComponent<BoostSystem>();
        boost.MaxBoostHP = 15f;
        boost.FireballTime = 2f;
        boost.enableBoost = true;
        boost.BoostLinePrefab = BoostLines;
        boost.BarSwitchScript = lifeBar;
        ManualBoost manual = lamper.AddComponent<ManualBoost>();
        manual.centerPos = center;
        manual.boostCoinPrefab = coinIcon;
        manual.BoostDuration = 1f;
        lamper.AddComponent<LamperScoreTracker>();
        LamperSpeedAndDifficultyHandler ramp = lamper.AddComponent<LamperSpeedAndDifficultyHandler>();
        ramp.MinSpeed = 10;
        ramp.MaxSpeed = 12;
        ramp.SpeedStepsArray = new[] { 2, 2 };
        ramp.ArrayOfDifficulties = new[] { new LamperSpeedAndDifficultyHandler.DifficultyChunkTargetPair(0, 0), new LamperSpeedAndDifficultyHandler.DifficultyChunkTargetPair(1, 2) };
        return lamper;
    }

    void MakeScene()
    {
        CameraWrapper = Node("CameraWrapper", null, default(Vector3), "MainCameraWrapper");
        Sensor = Node("Sensor", CameraWrapper.transform).transform;
        Sensor.gameObject.AddComponent<Sensor>();
        Camera camera = Sensor.gameObject.AddComponent<Camera>();
        PathingCamera = Sensor.gameObject.AddComponent<PathingCamera>();
        PathingCamera.QueueLength = 10;

        Fog fog = Node("Fog").AddComponent<Fog>();
        fog.left = fog.right = fog.center = camera;
        // The music, the obstacle dictionary and the pools are kept across loads; a reload goes on with those.
        if (AudioManager.instance == null) Node("AudioManager").AddComponent<AudioManager>();
        if (PoolDictionary.Instance == null)
        {
            Node("ObstacleDictionary").AddComponent<ObstacleDictionary>().ObstaclePrefabs = new[] { Spike, Plant };
            GameObject pools = Node("Pools", null, new Vector3(0, -1000, 0));
            pools.AddComponent<PoolDictionary>();
            foreach (GameObject prefab in new[] { ChunkA, ChunkB, UnlockChunk, EnvA, EnvB, Spike, Plant, Cover, Rock, BoostLines })
                Wake<PoolLogicListener>(Node(prefab.name + "Pool", pools.transform), p => p.PoolObjectPrefab = prefab);
        }
        Wake<GamePlayInitialization>(Node("GamePlayInitialization"), i => { i.LamperPrefab = LamperPrefab; i.DefaultLamperName = "Ember"; });
        Follower = Node("Follower").AddComponent<FollowPosition>();
        Follower.x = Follower.y = Follower.z = true;
        Follower.moveYZSpeed = 20f;

        GameObject level = Node("LevelCreator");
        level.SetActive(false);
        Level = level.AddComponent<LevelCreator>();
        Unlocks = level.AddComponent<CharacterUnlockHandler>();
        Unlocks.ForestUnlockChunk = UnlockChunk.GetComponent<Chunk>();
        Level.chunks = new List<GameObject> { ChunkA, ChunkB };
        Level.StartChunk = ChunkA.GetComponent<Chunk>();
        Level.levelSequence = new[] { new LevelCreator.Level { music = Song, preLevelUnlockLength = 1, postLevelUnlockLength = 1, type = AbstractChunk.ChunkType.Forest } };
        Level.LevelCovers = new[] { new LevelCreator.Cover { type = AbstractChunk.ChunkType.Forest, cover = Cover } };
        Level.PipesOnBack = 1;
        Level.PipesOnFront = 2;
        Level.maxDifficulty = 2;
        LevelSettings?.Invoke(Level);
        level.SetActive(true);
    }
}
