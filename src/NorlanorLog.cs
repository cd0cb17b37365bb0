/*
 * Gathers gameplay telemetry into in-memory maps keyed by time-of-day strings and turns it into
 * one SimpleJSON document, which is written to a text file in the persistent data folder when the
 * application quits. The Log calls only fill the pending maps. StoreLogs moves those maps into the
 * document under the record of the scene that is ending, and OnLevelWasLoaded calls it on a scene
 * change before it starts a new record. Revive, coin and life records are moved only when the
 * ending scene is named "Gameplay", so in other scenes they wait for the next such flush. All
 * collected state is static, so it outlives any one instance, and Awake must run before any Log
 * call because Awake creates the maps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using System;

public class NorlanorLog : MonoBehaviour {

    /// <summary>
    /// The first instance to wake becomes this one. Later instances destroy their game object in
    /// Awake, and the getter returns null until some Awake has run.
    /// </summary>
    private static NorlanorLog instance;
    public static NorlanorLog Instance
    {
        get 
        {
            return instance;
        }
    }

    /// <summary>
    /// Each name is written as the "Type" value of an entry through ToString.
    /// </summary>
    private enum TYPE
    {
        Log,
        Warning,
        Error,
        Exception,
        Event,
        CharacterSelection,
        CoinsCollected,
        Revival,
        LifeTotal,
        None,
    }

    private static string fileName;
    /// <summary>
    /// Built on the first read of fileLocation and then reused, so the whole run appends to one
    /// file name.
    /// </summary>
    private static string file;
    /// <summary>
    /// The name is built from the short date split on '/', with each part prefixed by "_", followed
    /// by the short time with its spaces and colons removed; for example a time of "4:05 PM"
    /// becomes "405PM". A date format with no '/' stays a single part.
    /// </summary>
    private static string fileLocation
    {
        get
        {
            if (file == null)
            {
                string[] fileDate = DateTime.Now.ToShortDateString().Split('/');
                string truID = string.Empty;
                foreach (string ID in fileDate)
                {
                    truID += "_" + ID;
                }
                string truTime = string.Empty;
                fileDate = DateTime.Now.ToShortTimeString().Split(' ');
                
                foreach (string ID in fileDate)
                {
                    truTime += ID;
                }
                string fileTime = string.Empty;
                foreach (string ID in truTime.Split(':'))
                {
                    fileTime += ID;
                }
                file = "/logfile" + truID + "_" + fileTime + ".txt";
                
            }

            // The path is logged on every read, not only on the first.
            Debug.Log("File Path: " + Application.persistentDataPath + file);
            return Application.persistentDataPath + file;
        }
    }
    /// <summary>
    /// Opened in append mode in Awake and closed in OnApplicationQuit after the single write.
    /// </summary>
    private static StreamWriter writer;

    /// <summary>
    /// The whole output document: the sections FullLog, GameplaySessions, CharacterLog, CoinLog,
    /// RevivalLog and LifeLog, plus QuitTime, which is added at quit.
    /// </summary>
    private static JSONClass js;
    /// <summary>
    /// Record for the current scene. StoreLogs fills its Contents and then replaces it, and
    /// OnLevelWasLoaded stamps the new record with the scene name and load time.
    /// </summary>
    private static JSONClass newEntry;
    /// <summary>
    /// Pending main-log entries, mapping a time key to a map of field names and values. StoreLogs
    /// replaces this map after each flush.
    /// </summary>
    private static Dictionary<string, Dictionary<string, string>> logs;
    
    /// <summary>
    /// Maps selection time to character name. It is written only at quit and is never cleared.
    /// </summary>
    private static Dictionary<string, string> characterLogs;

    /// <summary>
    /// Pending revive records and the scene object they are appended to. Both are reset after each
    /// Gameplay flush, and the coin and life pairs below follow the same rule.
    /// </summary>
    private static Dictionary<string, Dictionary<string, string>> reviveLogs;
    private static JSONClass revives;

    private static Dictionary<string, Dictionary<string, string>> coinLogs;
    private static JSONClass coins;

    private static Dictionary<string, string> lifeLog;
    private static JSONClass lives;
    /// <summary>
    /// The last positive increment passed to LogLife. It is written as "&lt;n&gt; seconds" in each
    /// life record.
    /// </summary>
    private int lifeIncrement;

    /// <summary>
    /// The scene loaded most recently. OnApplicationQuit uses it to tell whether the player quit
    /// during Gameplay.
    /// </summary>
    private static string lastLevel;
    /// <summary>
    /// Set from the coin entries in StoreLogs. When it is false at a quit from Gameplay, a record
    /// for the unfinished chunk is added.
    /// </summary>
    private static bool loggedLast = false;
    /// <summary>
    /// Per instance and false until this instance handles its first scene load, so that first call
    /// is let through even for the initial scene.
    /// </summary>
    private bool isCalled = false;
	// Use this for initialization
	void Awake () {

        isCalled = false;

        // A duplicate destroys its own game object, but the rest of Awake still runs. The null
        // checks below stop it from replacing any static state that is already built.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }

        if (instance == null)
        {
            instance = this;
        }

        GameObject.DontDestroyOnLoad(this);
        GameObject.DontDestroyOnLoad(this.gameObject);

        if (ReferenceEquals(logs, null))
        {
            logs = new Dictionary<string, Dictionary<string, string>>();
        }

        if (ReferenceEquals(writer, null))
        {
            writer = new StreamWriter(fileLocation, true);
            Debug.LogWarning("File Location: " + fileLocation);
        }

        if (ReferenceEquals(js, null))
        {
            js = new JSONClass();

            js["CreatedDateTime"] = DateTime.Now.ToString();
        }

        // The first record is stamped with the scene that is open when logging starts.
        if (ReferenceEquals(newEntry, null))
        {
            newEntry = new JSONClass();
            newEntry["SceneName"] = Application.loadedLevelName;
            newEntry["Loaded"] = DateTime.Now.ToLongTimeString();
            
            lastLevel = Application.loadedLevelName;
        }

        // initialLevel is per instance, so each new instance records the scene it wakes in.
        if (initialLevel == null)
        {
            initialLevel = Application.loadedLevelName;
        }

        if (ReferenceEquals(characterLogs, null))
        {
            characterLogs = new Dictionary<string, string>();
        }

        if (ReferenceEquals(reviveLogs, null))
        {
            reviveLogs = new Dictionary<string, Dictionary<string, string>>();
        }

        if (ReferenceEquals(coinLogs, null))
        {
            coinLogs = new Dictionary<string, Dictionary<string, string>>();
        }

        if (ReferenceEquals(lifeLog, null))
        {
            lifeLog = new Dictionary<string, string>();
        }

        if (ReferenceEquals(revives, null))
        {
            revives = new JSONClass();
        }

        if (ReferenceEquals(coins, null))
        {
            coins = new JSONClass();
        }

        if (ReferenceEquals(lives, null))
        {
            lives = new JSONClass();
        }

        // SimpleJSON creates a missing node when it is assigned, so these lines lay out the
        // sections. They run on every Awake but only rewrite the same names.
        js["FullLog"]["SceneName"] = "FullLog";
        js["GameplaySessions"]["SceneName"] = "GameplaySessions";
        js["CharacterLog"]["SceneName"] = "Characters"; 
        js["CoinLog"]["SceneName"] = "Coins";
        js["RevivalLog"]["SceneName"] = "Revivals";
        js["LifeLog"]["SceneName"] = "Lives";
       
    }

    private string initialLevel;

    public void OnLevelWasLoaded(int level)
    {
        // A return to this instance's initial scene after its first load is skipped, so nothing is
        // flushed and the current record keeps collecting.
        if (isCalled == true && Application.loadedLevelName == initialLevel)
            return;

        Debug.Log("called OnLevelWasLoaded");
        // This must run before newEntry is overwritten, because StoreLogs reads its SceneName to
        // decide whether the scene being left was Gameplay.
        StoreLogs();
        string time = DateTime.Now.ToLongTimeString();

        newEntry["SceneName"] = Application.loadedLevelName;
        newEntry["Loaded"] = time;
        // The revive, coin and life objects get the same load time even when the new scene is not
        // Gameplay.
        revives["Loaded"] = time;
        coins["Loaded"] = time;
        loggedLast = false;
        lives["Loaded"] = time;
        
        isCalled = true;

        lastLevel = Application.loadedLevelName;
    }

    public void Log(string data)
    {
        InternalLog(TYPE.Log, data);
    }

    /// <summary>
    /// The type is a free string rather than a TYPE name.
    /// </summary>
    public void Log(string type, string data)
    {
        InternalLog(type, data);
    }

    public void LogWarning(string data)
    {
        InternalLog(TYPE.Warning, data);
    }

    public void LogError(string data)
    {
        InternalLog(TYPE.Error, data);
    }

    public void LogException(Exception e)
    {
        InternalLog(TYPE.Exception, "An exception was thrown: " + e.Message);
    }

    public void LogEvent(string data)
    {
        InternalLog(TYPE.Event, data);
    }

    public void LogEvent(CustomEvent ce)
    {
        // The event's Type value picks which field holds the content; for a Type of "Action" the
        // content comes from the "Action" field.
        string type = (string)ce["Type"];
        string content = (string)ce[type];

        InternalLog(type, content);
    }

    private void InternalLog(TYPE key, string data)
    {
        // Keys join the long time string and the unpadded millisecond, for example "<time>-7". A
        // second entry in the same millisecond is dropped, and the first is kept.
        string time = DateTime.Now.ToLongTimeString() + "-" + DateTime.Now.Millisecond;
        
        if (logs.ContainsKey(time))
            return;

        logs.Add(time, new Dictionary<string, string>());
        logs[time].Add("Type", key.ToString());
        logs[time].Add("Content", data);
        
    }

    private void InternalLog(string key, string data)
    {
        // Same keying and drop rule as the TYPE overload, with the type stored exactly as given.
        string time = DateTime.Now.ToLongTimeString() + "-" + DateTime.Now.Millisecond;

        if (logs.ContainsKey(time))
            return;

        logs.Add(time, new Dictionary<string, string>());
        logs[time].Add("Type", key);
        logs[time].Add("Content", data);
    }

    public void LogCharacter(string character)
    {
        // Dictionary.Add throws when two selections fall in the same second. In that case the
        // main-log entry below is not made.
        characterLogs.Add(DateTime.Now.ToLongTimeString(), character);
        
        InternalLog(TYPE.CharacterSelection, character);
    }

    /// <summary>
    /// Keyed to the second and added to both the revive log and the main log. A repeat within a
    /// second throws; an entry already in the main log under that key (a coin log) keeps its place
    /// there, as InternalLog keeps the first entry of a key.
    /// </summary>
    public void LogRevive(string chunkName, int difficulty, float duration)
    {
        string key = DateTime.Now.ToLongTimeString();
        Dictionary<string, string> revive = new Dictionary<string, string>();

        revive.Add("Type", TYPE.Revival.ToString());
        revive.Add("ChunkName", chunkName);
        revive.Add("Difficulty", difficulty.ToString());
        revive.Add("Duration", duration.ToString());
        
        reviveLogs.Add(key, revive);
        if (!logs.ContainsKey(key))
            logs.Add(key, revive);
    }

    /// <summary>
    /// Keyed to the second, the same as the revive log; on a clash the main log keeps whichever came
    /// first. The last parameter is not used here.
    /// </summary>
    public void LogCoins(string chunkName, int coins, string environment, bool last = false)
    {
        string key = DateTime.Now.ToLongTimeString();
        Dictionary<string, string> coinCollected = new Dictionary<string, string>(); 
        
        coinCollected.Add("Type", TYPE.CoinsCollected.ToString());
        coinCollected.Add("ChunkName", chunkName);
        coinCollected.Add("EnvironmentName", environment);
        coinCollected.Add("CollectedCoins", coins.ToString());

        coinLogs.Add(key, coinCollected);

        if (!logs.ContainsKey(key))
            logs.Add(key, coinCollected);
    }

    public void LogLife(float currentLife, int increment = 0)
    {
        // Keyed to the second, so a second reading within one second throws from Dictionary.Add.
        // An increment of zero or less keeps the earlier value.
        string key = DateTime.Now.ToLongTimeString();
        lifeLog.Add(key, currentLife.ToString());

        if (increment > 0)
        {
            lifeIncrement = increment;
        }
    }

    private void StoreLogs()
    {
        // Flags whether the scene being left is Gameplay. Only in that case are the revive, coin
        // and life maps flushed further down; otherwise they carry over to the next Gameplay
        // flush.
        bool ReadyToStoreGameplaySessions = string.Compare(newEntry["SceneName"], "Gameplay") == 0;

        foreach (KeyValuePair<string, Dictionary<string, string>> kvp in logs)
        {
            JSONClass entry = new JSONClass();
            entry["At"] = kvp.Key;

            //iterate list
            foreach (KeyValuePair<string, string> content in kvp.Value)
            {
                entry[content.Key] = content.Value;
            }

            //add the log to the logs array!
            newEntry["Contents"][-1] = entry;

            // Reached only when there is at least one log. A record without a scene name is
            // labelled Info.
            if (newEntry["SceneName"] == null)
            {
                newEntry["SceneName"] = "Info";
            }
        }

        js["FullLog"]["Logs"][-1] = newEntry;
        if (ReadyToStoreGameplaySessions)
        {
            js["GameplaySessions"]["Logs"][-1] = newEntry;
        }
        // Both are replaced rather than cleared, so the record just appended stays intact in the
        // document.
        logs = new Dictionary<string, Dictionary<string, string>>();
        newEntry = new JSONClass();

        if (ReadyToStoreGameplaySessions)
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> kvpr in reviveLogs)
            {
                JSONClass revive = new JSONClass();

                revive["At"] = kvpr.Key;
                revive["ChunkName"] = kvpr.Value["ChunkName"];
                revive["Difficulty"] = kvpr.Value["Difficulty"];
                revive["Duration"] = kvpr.Value["Duration"];

                revives["Contents"][-1] = revive;
            }
            
            // A missing node compares equal to null in SimpleJSON, so a session with no revives
            // gets a message string in place of an array.
            if ((revives["Contents"] == null))
            {
                revives["Contents"] = "There were no revivals this run.";
            }

            js["RevivalLog"]["Logs"][-1] = revives;
            reviveLogs = new Dictionary<string, Dictionary<string, string>>();
            revives = new JSONClass();

            foreach (KeyValuePair<string, Dictionary<string, string>> kvp in coinLogs)
            {
                JSONClass coin = new JSONClass();

                // Coin records store their time key as ExitedAt rather than At.
                coin["ExitedAt"] = kvp.Key;
                coin["ChunkName"] = kvp.Value["ChunkName"];
                coin["EnvironmentName"] = kvp.Value["EnvironmentName"];
                coin["CollectedCoins"] = kvp.Value["CollectedCoins"];

                // After the loop, loggedLast reflects only the last coin entry iterated.
                if (kvp.Value.ContainsKey("LastChunkPlayed"))
                {
                    loggedLast = true;
                }
                else
                {
                    loggedLast = false;
                }
                coins["Contents"][-1] = coin;
            }

            if ((coins["Contents"] == null))
            {
                coins["Contents"] = "No coins were collected this run.";
            }
            js["CoinLog"]["Logs"][-1] = coins;
            coinLogs = new Dictionary<string, Dictionary<string, string>>();
            coins = new JSONClass();

            // The increment is not reset, so later sessions repeat it until LogLife passes a new
            // positive value.
            lives["Increment"] = lifeIncrement.ToString() + " seconds";
            foreach (KeyValuePair<string, string> kvp in lifeLog)
            {
                JSONClass life = new JSONClass();

                life["At"] = kvp.Key;
                life["LifeLevel"] = kvp.Value;

                lives["Contents"][-1] = life;
            }

            js["LifeLog"]["Logs"][-1] = lives;
            lives = new JSONClass();
            lifeLog = new Dictionary<string, string>();
        }
    }

	void OnApplicationQuit () {
        Debug.LogWarning("Called OnApplicationQuit");
        // Runs first, so the open scene's pending logs reach the document before the quit records
        // are added.
        StoreLogs();

        foreach (KeyValuePair<string, string> kvp in characterLogs)
        {
            JSONClass character = new JSONClass();

            character["At"] = kvp.Key;
            character["Character"] = kvp.Value;

            js["CharacterLog"]["Logs"][-1] = character;
        }

        // On a quit from Gameplay with no last-chunk coin entry, the current chunk and its coin
        // count are read from LevelCreator. The record is appended to coins, which StoreLogs has
        // just reset when the scene was Gameplay, and it goes to both CoinLog and FullLog.
        if (string.Compare(lastLevel, "Gameplay") == 0 && loggedLast == false)
        {
            JSONClass coin = new JSONClass();

            coin["Type"] = "Last chunk, user quit during this chunk without dying.";
            coin["ExitedAt"] = DateTime.Now.ToLongTimeString();
            coin["ChunkName"] = LevelCreator.instance.CurrentChunk.ToString();
            coin["EnvironmentName"] = LevelCreator.instance.CurrentChunk.GetComponent<Chunk>().Environment.ToString();
            coin["CollectedCoins"] = LevelCreator.instance.CoinsThisChunk.ToString();
            coin["LastChunkPlayed"] = "The user quit during this chunk.";

            coins["SceneName"] = "QuitChunkCoins";
            coins["Loaded"] = "Last Chunk Played";
            coins["Contents"][-1] = coin;

            js["CoinLog"]["Logs"][-1] = coins;
            js["FullLog"]["Logs"][-1] = coins;
        }


        // The quit time and scene are recorded twice: once as a top-level QuitTime object and once
        // as a QuitInfo record at the end of FullLog.
        JSONClass qt = new JSONClass();
        qt["SceneName"] = "Quit";
        qt["At"] = DateTime.Now.ToLongTimeString();
        qt["Scene"] = lastLevel;

        js["QuitTime"] = qt;
        
        qt = new JSONClass();
        qt["At"] = DateTime.Now.ToLongTimeString();
        qt["Scene"] = lastLevel;

        JSONClass log = new JSONClass();
        
        log["SceneName"] = "QuitInfo";
        log["Contents"] = qt;

        js["FullLog"]["Logs"][-1] = log;

        // The whole document goes to the file in one write, and the writer is closed after it.
        writer.WriteLine(js.ToString(string.Empty));

        writer.Close();
	}
}
