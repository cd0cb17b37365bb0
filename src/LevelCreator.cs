/*
 * Builds an endless track of pooled chunks. Chunks are picked per level type and difficulty,
 * chained exit to entry, and kept in a queue where the entry at index PipesOnBack is the current
 * chunk, with PipesOnFront chunks spawned ahead. Each Exit event spawns one more chunk and, once
 * the queue exceeds TotalPipeCount, terminates the oldest. Spawning also advances a per-level
 * chunk count that walks levelSequence and offers an unlock chunk mid-level. Each spawn places
 * closing cones at both ends, switches music and broadcasts chunk, light and fog notifications.
 * Death notifications report difficulty and coin analytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AM;


public class LevelCreator : LogicListener, PlatformConversionUpdatable
{
    /// <summary>
    /// Set in Awake to the most recent instance; HandleDeath reads CoinsThisChunk through it.
    /// </summary>
    public static LevelCreator instance;
    /// <summary>
    /// Static count of spawns. Initialize zeroes it after the starting pipes are placed, so only
    /// spawns from Exit events are counted.
    /// </summary>
    public static int TotalChunksPassed;
    public bool IsTesting;
    public AbstractChunk TestChunk;
    [System.Serializable]
    public class Level
    {
        public AudioClip music;
        public int preLevelUnlockLength = 2;
        public int postLevelUnlockLength = 2;
        public AbstractChunk.ChunkType type;
        public AbstractChunk genericStartChunk;
        public AbstractChunk genericEndChunk;


        public int length
        {
            get
            {
                // Chunks per level are the pre-unlock run, one unlock slot and the post-unlock
                // run; the defaults give 2 + 1 + 2 = 5.
                return preLevelUnlockLength + postLevelUnlockLength + 1;
            }
        }
    }

    private int levelsPassed;
    private int coinsThisChunk;

    public int CoinsThisChunk
    {
        get
        {
            return coinsThisChunk;
        }
        set
        {
            coinsThisChunk = value;
        }
    }

    private CharacterUnlockHandler unlockHandler;
    public int startDifficulty;
    public int maxDifficulty;
    private bool unlocksEnabled;

    private CharacterUnlockHandler UnlockHandler
    {
        get
        {
            if (unlockHandler == null)
            {
                unlockHandler = GetComponent<CharacterUnlockHandler>();
            }
            return unlockHandler;
        }
    }

    private int difficulty = 0;
    public int Difficulty
    {
        get
        {
            return difficulty;
        }

        set
        {
            // Values outside 0..maxDifficulty are ignored without reporting. The setter casts
            // CurrentChunk to Chunk, so a current chunk must exist; Start sets it only after
            // Initialize has filled the queue. The current_difficulty event carries the old value
            // because the field is assigned last.
            if (value <= maxDifficulty && value >= 0)
            {
                AM.AnalysisManager.ReportDesign(new AM.AnalysisEvent("difficulty_change") { Value = value });
                Chunk currentChunk = (Chunk)CurrentChunk;
                AM.AnalysisEvent e = new AM.AnalysisEvent("difficulty_change");
                e.AddLayer("chunk");
                e.AddLayer(currentChunk.name);

                AM.AnalysisManager.ReportDesign(e);

                e = new AM.AnalysisEvent("difficulty_change");
                e.AddLayer("environment");
                e.AddLayer(currentChunk.Environment.name);

                AM.AnalysisManager.ReportDesign(e);

                e = new AM.AnalysisEvent("difficulty_change");
                e.AddLayer("current_difficulty");
                e.Value = difficulty;

                AM.AnalysisManager.ReportDesign(e);

                difficulty = value;

            }
        }
    }
    public AbstractChunk StartChunk;
    public AbstractChunk LavaStartChunk;
    public bool environmentRepeatAllowed;


    public int PipesOnFront;
    public int PipesOnBack;

    public int TotalPipeCount
    {
        get
        {
            // Counts the chunks kept in the queue: those ahead, those behind and the current one.
            // For example, 3 in front and 2 behind give 6.
            return PipesOnFront + PipesOnBack + 1;
        }
    }

    public void UpdateValues(BuildSettingsScriptableObject settings)
    {
        // Only the front count comes from the build settings; PipesOnBack stays as set on the
        // component.
        PipesOnFront = settings.numberOfChunksToSpawnInFront;
    }
    private AbstractChunk.ChunkType RecentlyReleasedChunkType;
    private GameObject frontClosingCone;
    private GameObject backClosingCone;

    private Dictionary<AbstractChunk.ChunkType, GameObject> covers;
    private Dictionary<AbstractChunk.ChunkType, Dictionary<int, List<AbstractChunk>>> availableChunks;

    public Level[] levelSequence;
    public Cover[] LevelCovers;

    private int LevelChunkUsageCount;
    private int currentLevelIndex;
    private int CurrentLevelIndex
    {
        get
        {
            return currentLevelIndex;
        }
        set
        {
            // Wraps the index modulo levelSequence.Length. The level-change event fires only when
            // the result is 0 and difficulty is within maxDifficulty. For example, with 3 levels,
            // setting 3 stores 0 and raises the event, while setting 2 does not.
            currentLevelIndex = value;
            currentLevelIndex %= levelSequence.Length;
            if (currentLevelIndex == 0 && difficulty <= maxDifficulty)
            {
                RaiseCurrentLevelChangeEvent();
            }
        }
    }


    public List<GameObject> chunks;

    private Dictionary<string, AbstractChunk> unlockChunkDictionary;
    public Dictionary<string, AbstractChunk> UnlockChunkDictionary
    {
        get
        {
            if (unlockChunkDictionary == null)
            {
                unlockChunkDictionary = new Dictionary<string, AbstractChunk>();
            }
            return unlockChunkDictionary;
        }
    }

    /// <summary>
    /// Holds the chunk chosen ahead of spawning. ViewNextChunk caches its pick here and
    /// GetNextChunk clears it, so a peek and the following spawn agree.
    /// </summary>
    private AbstractChunk nextChunk;
    /// <summary>
    /// The last chunk placed. The next chunk's entry is set to its exit, and its BanSet filters the
    /// next pick.
    /// </summary>
    private AbstractChunk newestChunk;

    public bool enableUnlocks = true;

    /// <summary>
    /// Chunks not yet drawn for the current type and difficulty when repeats are off. It is
    /// refilled when empty and at each level change.
    /// </summary>
    private List<AbstractChunk> UnusedChunks = new List<AbstractChunk>();

    public bool randomize = true;
    public bool chunkRepeatAllowed = true;

    public int startingDifficulty;

    private AudioClip music;
    private float songFadeTime = 10f;

    private struct ChunkLevelPair
    {
        public Level level;
        public AbstractChunk chunk;

        public ChunkLevelPair(Level lv, AbstractChunk ac)
        {
            level = lv;
            chunk = ac;
        }
    }

    /// <summary>
    /// Placed chunks in spawn order, oldest first, each with the Level that was current when it was
    /// placed.
    /// </summary>
    private readonly Queue<ChunkLevelPair> SpawnedChunks = new Queue<ChunkLevelPair>();

    [System.Serializable]
    public struct Cover
    {
        public AbstractChunk.ChunkType type;
        public GameObject cover;
    }

    private void RaiseCurrentChunkChangeEvent()
    {
        CustomEvent outgoingEvent = new CustomEvent();

        outgoingEvent["Type"] = "Notification";

        outgoingEvent["Notification"] = "CurrentChunkChanged";

        outgoingEvent["CurrentChunk"] = CurrentChunk;

        CustomEventStream.Instance.Broadcast(outgoingEvent, "LevelCreator");
    }

    private void RaiseSpeedAndDifficultyReadyEvent()
    {
        CustomEvent outgoingEvent = new CustomEvent();

        outgoingEvent["Type"] = "Notification";

        outgoingEvent["Notification"] = "ReadyForDifficultyAndSpeed";

        outgoingEvent["CurrentChunk"] = CurrentChunk;

        CustomEventStream.Instance.Broadcast(outgoingEvent, "LevelCreator");
    }

    private void RaiseCurrentLevelChangeEvent()
    {
        // levelsPassed counts level wraps in this run. Added to the stored current level, it
        // raises the stored high level when the sum is larger.
        levelsPassed++;
        if (levelsPassed + PlayerData.GetCurrentLevel() > PlayerData.GetHighLevel())
        {
            PlayerData.SetHighLevel(levelsPassed + PlayerData.GetCurrentLevel());
        }
        CustomEvent outgoingEvent = new CustomEvent();

        outgoingEvent["Type"] = "Notification";

        outgoingEvent["Notification"] = "CurrentLevelChanged";

        outgoingEvent["CurrentLevel"] = CurrentLevel;

        CustomEventStream.Instance.Broadcast(outgoingEvent, "Logic");
    }

    public int CurrentDifficulty
    {
        get
        {
            return CurrentChunk.CurrentDifficulty;
        }
    }

    private Level CurrentLevel
    {
        get
        {
            return levelSequence[CurrentLevelIndex];
        }
    }
    private AbstractChunk.ChunkType CurrentType
    {
        get
        {
            return CurrentLevel.type;
        }
    }

    private int ChunkIndex;

    public AbstractChunk CurrentChunk
    {
        get
        {
            // Returns the entry at index PipesOnBack, counting from the oldest; with PipesOnBack 2
            // that is the third entry. Returns null while fewer chunks are queued.
            int i = 0;
            foreach (ChunkLevelPair clp in SpawnedChunks)
            {
                if (i++ == PipesOnBack)
                {
                    return clp.chunk;
                }
            }
            return null;
        }
    }
    public AbstractChunk NextChunkAfterCurrent
    {
        get
        {
            int i = 0;
            foreach (ChunkLevelPair clp in SpawnedChunks)
            {
                if (i++ == PipesOnBack + 1)
                {
                    return clp.chunk;
                }
            }
            return null;
        }
    }

    private ChunkLevelPair CurrentChunkLevelPair
    {
        get
        {
            // Uses the same index as CurrentChunk but falls back to the oldest pair when the queue
            // is shorter; Queue.Peek throws if the queue is empty.
            int i = 0;
            foreach (ChunkLevelPair clp in SpawnedChunks)
            {
                if (i++ == PipesOnBack)
                {
                    return clp;
                }
            }
            return SpawnedChunks.Peek();
        }
    }

    public Dictionary<AbstractChunk.ChunkType, GameObject> Covers
    {
        get
        {
            // Built once from LevelCovers; a later entry with the same type overwrites an earlier
            // one.
            if (covers == null)
            {
                covers = new Dictionary<AbstractChunk.ChunkType, GameObject>();
                for (int i = 0, max = LevelCovers.Length; i < max; i++)
                {
                    covers[LevelCovers[i].type] = LevelCovers[i].cover;
                }
            }
            return covers;
        }
    }
    public Dictionary<AbstractChunk.ChunkType, Dictionary<int, List<AbstractChunk>>> AvailableChunks
    {
        get
        {
            // Built once from the chunks prefabs, keyed by type, then difficulty, then list. A
            // chunk is listed under every difficulty in its Difficulties, so one prefab can sit in
            // several lists.
            if (availableChunks == null)
            {
                availableChunks = new Dictionary<AbstractChunk.ChunkType, Dictionary<int, List<AbstractChunk>>>();
                for (int i = 0, max = chunks.Count; i < max; i++)
                {
                    AbstractChunk chunk = chunks[i].GetComponent<AbstractChunk>();
                    Dictionary<int, List<AbstractChunk>> set;
                    if (!availableChunks.ContainsKey(chunk.Type))
                    {
                        set = new Dictionary<int, List<AbstractChunk>>();
                        availableChunks[chunk.Type] = set;
                    }
                    else
                    {
                        set = availableChunks[chunk.Type];
                    }
                    AddChunkToSet(set, chunk);
                }
            }
            return availableChunks;
        }
    }

    void AddChunkToSet(Dictionary<int, List<AbstractChunk>> dic, AbstractChunk chunk)
    {
        foreach (int difficulty in chunk.Difficulties)
        {
            List<AbstractChunk> chunks;
            if (!dic.ContainsKey(difficulty))
            {
                chunks = new List<AbstractChunk>();
                dic[difficulty] = chunks;
            }
            else
            {
                chunks = dic[difficulty];
            }
            chunks.Add(chunk);
        }
    }

    void Awake()
    {
        base.Awake();

        LevelCreator.instance = this;
    }

    void Start()
    {
        levelsPassed = 0;
        Initialize();

        // Set through the property only after Initialize, because the setter needs a current chunk
        // for its analytics events.
        Difficulty = startingDifficulty;
    }

    private void Initialize()
    {
        AudioManager.instance.SwitchSongs(music, songFadeTime, 1);
        // Unlocks are off while the back pipes and the current pipe are placed and are restored
        // before the front pipes. This keeps start chunks from being replaced, and latestChunk,
        // still null before the first spawn, is not read. The usage count is zeroed in between, so
        // the first front chunk begins a fresh level count.
        unlocksEnabled = enableUnlocks;
        enableUnlocks = false;
        InitializePipesOnBack();
        InitializeCurrentPipe();
        LevelChunkUsageCount = 0;
        enableUnlocks = unlocksEnabled;
        InitializePipesOnFront();
        TotalChunksPassed = 0;
        RaiseSpeedAndDifficultyReadyEvent();
    }

    private void InitializePipesOnFront()
    {
        // Sets the field directly, skipping the setter's range check and analytics.
        difficulty = startDifficulty;
        for (int i = 0; PipesOnFront > i; i++)
        {
            SpawnNextChunk();
        }
    }
    private void InitializeCurrentPipe()
    {
        if (PersistantData.ContainsKey("StartLevelType") && (string)PersistantData.Instance["StartLevelType"] == "Lava")
        {
            // For a Lava start, the count is set one below the level length so this spawn
            // completes the level. With length 5 it becomes 4; GetNextChunk raises it to 5, resets
            // it to 0 and advances CurrentLevelIndex, and ViewNextChunk returns the preset chunk
            // unchanged.
            LevelChunkUsageCount = CurrentLevel.length - 1;
            nextChunk = LavaStartChunk;
            SpawnNextChunk();
        }
        else
        {
            nextChunk = StartChunk;
            SpawnNextChunk();
        }
    }

    private void InitializePipesOnBack()
    {
        // Spawns PipesOnBack start chunks, then rewires them from newest to oldest. The newest
        // exits at the origin and each older one exits at the entry of the chunk after it. The
        // current pipe, placed next at the newest chunk's exit, therefore begins at the origin.
        if (PipesOnBack > 0)
        {
            Stack<AbstractChunk> chunkStack = new Stack<AbstractChunk>();
            for (int i = 0; i < PipesOnBack; i++)
            {
                if (PersistantData.ContainsKey("StartLevelType") && (string)PersistantData.Instance["StartLevelType"] == "Lava")
                {
                    nextChunk = LavaStartChunk;
                }
                else 
                {
                    nextChunk = StartChunk;
                }
                chunkStack.Push(SpawnNextChunk());
            }
            AbstractChunk currentChunk = chunkStack.Pop();
            AbstractChunk otherChunk = null;
            currentChunk.ExitPosition = new Vector3(0, 0, 0);
            while (chunkStack.Count > 0)
            {
                otherChunk = chunkStack.Pop();
                if (otherChunk != null)
                {
                    otherChunk.ExitPosition = currentChunk.EntryPosition;
                }
                currentChunk = otherChunk;
            }
        }
    }

    public void TransitionPipeMusic()
    {
        AudioClip cur = CurrentChunkLevelPair.level.music;
        // Switches songs only when the current pair's level music differs from the playing clip,
        // so consecutive chunks of one level keep the same song.
        if (cur != music)
        {
            music = cur;
            AudioManager.instance.SwitchSongs(music, songFadeTime, 1);
        }
    }

    private AbstractChunk ViewNextChunk(int difficulty)
    {
        // A cached pick is returned as is until GetNextChunk clears it.
        if (nextChunk == null)
        {
            List<AbstractChunk> set;
            if (AvailableChunks[CurrentType].ContainsKey(difficulty))
            {
                set = AvailableChunks[CurrentType][difficulty];
            }
            else
            {
                // With no list at this difficulty for the current type, StartChunk is returned
                // without being cached.
                return StartChunk;
            }

            if (newestChunk != null && newestChunk.BanSet.Count > 0)
            {
                HashSet<AbstractChunk> banset = new HashSet<AbstractChunk>(set);
                banset.ExceptWith(newestChunk.BanSet);
                // A ban that would leave no chunk at this difficulty is not applied.
                if (banset.Count > 0)
                {
                    set = new List<AbstractChunk>(banset);
                }
            }

            // count and the no-repeat refill use the unfiltered list, so the ban set affects only
            // the random pick that allows repeats.
            int count = AvailableChunks[CurrentType][difficulty].Count;
            // The level's first slot takes genericStartChunk and its last slot takes
            // genericEndChunk when these are set; with length 5 these are counts 0 and 4.
            if (LevelChunkUsageCount == 0 && CurrentLevel.genericStartChunk != null)
            {
                nextChunk = CurrentLevel.genericStartChunk;
            }
            else if (LevelChunkUsageCount == CurrentLevel.length - 1 && CurrentLevel.genericEndChunk != null)
            {
                nextChunk = CurrentLevel.genericEndChunk;
            }
            else if (randomize)
            {
                int target = 0;
                if (chunkRepeatAllowed)
                {
                    // Random.Range with ints excludes the upper bound, so any index of the
                    // filtered list can be drawn.
                    target = Random.Range(0, set.Count);
                    nextChunk = set[target];
                }
                else
                {
                    // Draws without replacement: a list of 3 yields each chunk once over three
                    // picks before it is refilled.
                    if (UnusedChunks.Count == 0)
                    {
                        UnusedChunks = new List<AbstractChunk>(AvailableChunks[CurrentType][difficulty]);
                    }
                    target = Random.Range(0, UnusedChunks.Count);
                    nextChunk = UnusedChunks[target];
                    UnusedChunks.RemoveAt(target);
                }
            }
            else
            {
                // Wrapped before the read too, as the list may be shorter at a new difficulty or type.
                ChunkIndex %= count;
                nextChunk = AvailableChunks[CurrentType][difficulty][ChunkIndex++];
            }
        }

        return nextChunk;
    }

    private AbstractChunk GetNextChunk(int difficulty)
    {
        AbstractChunk chunk = ViewNextChunk(difficulty);
        // Consumes the viewed pick and counts it toward the level. When the count reaches the
        // level length, it resets, CurrentLevelIndex advances and UnusedChunks is refilled for the
        // new type. It throws when that type has no chunks at this difficulty.
        LevelChunkUsageCount++;
        if (LevelChunkUsageCount == CurrentLevel.length)
        {
            LevelChunkUsageCount = 0;
            CurrentLevelIndex++;
            if (!AvailableChunks[CurrentType].ContainsKey(difficulty))
            {
                throw new UnityException("The difficulty level " + difficulty + " does not exist");
            }
            UnusedChunks = new List<AbstractChunk>(AvailableChunks[CurrentType][difficulty]);
        }
        // Cleared so the next view makes a fresh pick.
        nextChunk = null;
        return chunk;
    }

    private AbstractChunk SpawnNextChunk()
    {

        AbstractChunk previous = null;
        AbstractChunk grabbedChunk = null;
        AbstractChunk placedChunk = null;
        // The unlock handler is asked only at the slot after the pre-unlock run, outside the first
        // slot and when the latest chunk is not Generic. With preLevelUnlockLength 2, that is the
        // level's third chunk.
        if (enableUnlocks && LevelChunkUsageCount != 0 && latestChunk.Type != AbstractChunk.ChunkType.Generic && LevelChunkUsageCount == CurrentLevel.preLevelUnlockLength)
        {
            grabbedChunk = UnlockHandler.CalculateUnlockChance(difficulty, latestChunk.Type);
        }
        // A test chunk overrides both the unlock and the regular pick. Chunks from either source
        // skip GetNextChunk, so LevelChunkUsageCount does not advance and a cached nextChunk stays
        // for the following spawn.
        if (IsTesting)
        {
            grabbedChunk = TestChunk;
        }
        if (grabbedChunk == null)
        {
            grabbedChunk = GetNextChunk(difficulty);
        }
        placedChunk = PlaceNewestChunk(grabbedChunk);
        placedChunk.Initialize(difficulty);
        // The placed chunk is cast to Chunk for latestChunk and its Environment, so every chunk
        // spawned here must be a Chunk.
        latestChunk = (Chunk)placedChunk;
        latestEnvironment = latestChunk.Environment;
        // Enqueueing one and dequeuing one when over the limit holds the queue at TotalPipeCount
        // once it is full.
        if (SpawnedChunks.Count > TotalPipeCount)
        {
            previous = SpawnedChunks.Dequeue().chunk;
            previous.Terminate();
        }
        
        TotalChunksPassed++;
        RaiseCurrentChunkChangeEvent();
        // Runs after placement and any dequeue, because the front cone uses the newest chunk's
        // exit and the back cone uses the oldest queued chunk.
        AttachClosingObject(difficulty);
        TransitionPipeMusic();
        if(CurrentChunk != null)
        {
            // The light change is broadcast only when the current chunk's type differs from the
            // last type seen; fog is sent on every spawn.
            if(CurrentChunk.Type != previousType)
            {
                BroadcastLightChangeEvent(CurrentChunk.Type);
            }
            previousType = CurrentChunk.Type;
            RaiseFogChangeEvent(CurrentChunk.FogColor);
        }
        return placedChunk;
    }
    public Chunk latestChunk;
    public GameObject latestEnvironment;
    private AbstractChunk.ChunkType previousType;

    private void BroadcastLightChangeEvent(AbstractChunk.ChunkType type)
    {
        CustomEvent e = new CustomEvent("LightChange");
        e["ChunkType"] = type;
        CustomEventStream.Instance.Broadcast(e, "LightChange");
    }

    private void RaiseFogChangeEvent(Color fogColor)
    {
        NotificationEvent e = new NotificationEvent("Fog");
        e["Fog"] = "Color";
        e["Color"] = fogColor;
        CustomEventStream.Instance.Broadcast(e, "Logic");
    }

    private void AttachClosingObject(int difficulty)
    {
        AttachClosingObjectFront(difficulty);
        AttachClosingObjectBack();
    }
    private void AttachClosingObjectFront(int difficulty)
    {
        // This peek caches nextChunk, so the cone's type matches the chunk that the next
        // SpawnNextChunk places.
        AbstractChunk nextChunk = ViewNextChunk(difficulty);
        Vector3 placement = newestChunk.ExitPosition;
        // Rotated to face opposite the newest chunk's forward direction.
        Quaternion rotation = Quaternion.LookRotation(-newestChunk.transform.forward);
        ReturnPooledObjectToPool(frontClosingCone);
        frontClosingCone = PlaceCone(nextChunk.Type, placement, rotation);
    }

    private void AttachClosingObjectBack()
    {
        // Placed at the entry of the oldest queued chunk and typed by RecentlyReleasedChunkType,
        // which ReturnObjectToPool records.
        AbstractChunk chunkAbove = SpawnedChunks.Peek().chunk;
        Vector3 placement = chunkAbove.EntryPosition;
        Quaternion rotation = chunkAbove.EntryTransform.rotation;
        ReturnPooledObjectToPool(backClosingCone);
        backClosingCone = PlaceCone(RecentlyReleasedChunkType, placement, rotation);
    }

    private GameObject PlaceCone(AbstractChunk.ChunkType type, Vector3 location, Quaternion rotation)
    {
        // Every type that reaches here needs an entry in Covers, because the dictionary indexer
        // throws for a missing key.
        GameObject result = GrabObjectFromPool(Covers[type]);
        result.transform.position = location;
        result.transform.rotation = rotation;
        return result;
    }

    private void ReturnPooledObjectToPool(GameObject obj)
    {
        if (obj != null)
        {
            PoolDictionary.Instance.ReturnToPool(obj);
        }
    }
    private GameObject GrabObjectFromPool(GameObject prototype)
    {
        return PoolDictionary.Instance.InstantiateFromPool(prototype, true);
    }
    private AbstractChunk GrabObjectFromPool(AbstractChunk prototype)
    {
        GameObject obj = GrabObjectFromPool(prototype.gameObject);
        AbstractChunk result = obj.GetComponent<AbstractChunk>();
        result.name = prototype.name;
        return result;
    }

    private void ReturnObjectToPool(AbstractChunk chunk)
    {
        RecentlyReleasedChunkType = chunk.Type;
        ReturnPooledObjectToPool(chunk.gameObject);
    }

    private AbstractChunk PlaceNewestChunk(AbstractChunk incomingChunkPrototype)
    {
        AbstractChunk newChunk = GrabObjectFromPool(incomingChunkPrototype);
        // The pair stores CurrentLevel at placement. GetNextChunk runs before this, so the chunk
        // that completes a level is paired with the next level, and that level's music starts with
        // it.
        SpawnedChunks.Enqueue(new ChunkLevelPair(CurrentLevel, newChunk));
        // The first chunk ever placed starts at the origin with no rotation; each later one is
        // joined to the previous newest chunk's exit.
        if (newestChunk != null)
        {
            newChunk.EntryPosition = newestChunk.ExitPosition;
            newChunk.ChunkEulerAngle = newestChunk.ExitTransform.eulerAngles;
        }
        else
        {
            newChunk.EntryPosition = Vector3.zero;
            newChunk.ChunkEulerAngle = Vector3.zero;
        }
        newestChunk = newChunk;
        return newestChunk;
    }

    private void ReportDifficulty()
    {
        AM.AnalysisManager.ReportDesign(new AM.AnalysisEvent("DifficultyReached") { Value = difficulty });
    }

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        // Only an Exit action spawns a chunk; any other event on the channel is passed to
        // HandleDeath.
        if (logicEvent.ContainsKey("Type") && logicEvent.ContainsKey("Action") && (string)logicEvent["Action"] == "Exit")
        {
            SpawnNextChunk();
        }
        else
        {
            HandleDeath(logicEvent);
        }
    }

    /// <summary>
    /// Also heard on "Logic", where the lamper sends Death; the other "Exit" actions there do not move the
    /// track.
    /// </summary>
    private void HandleDeath(CustomEvent logicEvent)
    {
        // On Death it reports the difficulty reached. When the log exists, it also logs this
        // chunk's coins with its environment and resets the counter.
        if (logicEvent.ContainsKey("Notification") && (string)logicEvent["Notification"] == "Death")
        {
            ReportDifficulty();
            if(NorlanorLog.Instance != null)
            {
                NorlanorLog.Instance.LogCoins(CurrentChunk.ToString(), LevelCreator.instance.CoinsThisChunk, CurrentChunk.GetComponent<Chunk>().Environment.ToString(), true); //logs the coin pickups of this chunk type for analytics
                LevelCreator.instance.CoinsThisChunk = 0;
            }
        }
    }

    protected override void ConnectToLogic()
    {
        // Exit events drive spawning, and Logic events reach HandleDeath directly;
        // DisconnectFromLogic removes both subscriptions.
        CustomEventStream.Instance.Subscribe(LogicEventHandler, "Exit", true);
        CustomEventStream.Instance.Subscribe(HandleDeath, "Logic", true);
    }
    protected override void DisconnectFromLogic()
    {
        CustomEventStream.Instance.Unsubscribe(LogicEventHandler, "Exit");
        CustomEventStream.Instance.Unsubscribe(HandleDeath, "Logic");
    }
}
