#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

#endregion

namespace DL {
    /// <summary>
    ///     Custom logging scripts for Unity game development.
    ///     Features:
    ///     1.) Logging will record a detailed timestamp with each logging.
    ///     2.) You can toggle debugging on/off.
    ///     3.) You can tag debugging with a name and each debugging tagged with 'tag'
    ///     will only output if its name is included in a sensored debug name list and allow to output.
    ///     4.) Logging will be recorded to several categories such as Year, Month, and Date...;
    ///     5.) Toggle log on/off.
    ///     6.) Output debug to logging.
    /// </summary>
    public class DeLogger : MonoBehaviour {
        /// <summary>
        ///     use for debugging
        /// </summary>
        public const string DEBUG = "DEBUG";

        /// <summary>
        ///     use for logging
        /// </summary>
        public const string LOG = "LOG";

        public const string LOG_EXTENSION = ".txt";

        public bool _DisplayDebugBox;

        public bool _EnableDebug = true;
        public bool _EnableLog = true;
        public bool _LogDebug;
        public bool _DebugLog;
        public string _Name = "JellyJails";
        public LoggingInterval _interval;

        public bool _UseSensoredDebugList;

        private bool _OnlyAllowSensoredList = true;
        public string[] _SensoredDebugList;
        public string[] _SeparationLogList;
        public bool _EnableUntaggedDebugInfo = true;
        private static bool enableDebug;
        private static string name;
        private static bool enableLog;
        private static bool logDebug;
        private static bool debugLog;
        private static bool useSpecialLogList;
        private static bool useSensoredDebugList;
        private static bool sensoredDebugList;
        private static bool enableUntaggedDebugInfo;

        public static string content = string.Empty;
        private static string logPath = string.Empty;

        private static readonly HashSet<DeLoggerListItem> sensorList = new HashSet<DeLoggerListItem>();
        private static readonly HashSet<DeLoggerListItem> separationLogList = new HashSet<DeLoggerListItem>();

        /// <summary>
        /// Runs before any other script can log, so the static switches below start at their
        /// defaults until this copies the inspector values across.
        /// </summary>
        private void Awake() {
            logPath = Application.persistentDataPath + "/LOG";
            var debugContent = new StringBuilder();
            debugContent.AppendLine("-----------------DeLogger INITIATED-----------------");
            debugContent.AppendLine(_Name);
            debugContent.Append("Log Root Path: ");
            debugContent.AppendLine(LogPath);
            debugContent.AppendLine("-----------------DeLogger INITIATED-----------------");
            UnityEngine.Debug.Log(debugContent.ToString());

            EnableDebug = _EnableDebug;
            EnableLog = _EnableLog;
            LogDebug = _LogDebug;
            DebugLog = _DebugLog;
            UseSensoredDebugList = _UseSensoredDebugList;
            // _OnlyAllowSensoredList is private and always true, so every listed tag is added with
            // Allow set and passes the filter.
            AddDebugList(_SensoredDebugList, _OnlyAllowSensoredList);
            EnableUntaggedDebugInfo = _EnableUntaggedDebugInfo;
            Interval = _interval;
            Name = _Name;
            // A null _SeparationLogList or _SensoredDebugList array makes the foreach in the Add
            // methods throw here.
            AddSeparationLogList(_SeparationLogList);
            DisplayDebugBox = _DisplayDebugBox;
        }

        public static bool DisplayDebugBox { get; set; }

        public static string LogPath {
            get { return logPath; }
        }

        /// <summary>
        ///     Logging category
        /// </summary>
        public static LoggingInterval Interval { get; set; }

        /// <summary>
        ///     debugging option switch
        /// </summary>
        public static bool EnableDebug {
            get { return enableDebug; }
            set { enableDebug = value; }
        }

        public static string Name {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        ///     logging option switch
        /// </summary>
        public static bool EnableLog {
            get { return enableLog; }
            set { enableLog = value; }
        }

        /// <summary>
        ///     Also save debug info into log file
        /// </summary>
        public static bool LogDebug {
            get { return logDebug; }
            set { logDebug = value; }
        }

        /// <summary>
        ///     Also display the log onto console
        /// </summary>
        public static bool DebugLog {
            get { return debugLog; }
            set { debugLog = value; }
        }

        public static bool UseSpecialLogList {
            get { return useSpecialLogList; }
            set { useSpecialLogList = value; }
        }

        /// <summary>
        ///     if its switch is on, it will output debugging from module listed in these arrays.
        /// </summary>
        public static bool UseSensoredDebugList {
            get { return useSensoredDebugList; }
            set { useSensoredDebugList = value; }
        }

        public static bool SensoredDebugList {
            get { return sensoredDebugList; }
            set { sensoredDebugList = value; }
        }

        /// <summary>
        ///     If it's on, Logger will output debug even if it has no tag.
        /// </summary>
        public static bool EnableUntaggedDebugInfo {
            get { return enableUntaggedDebugInfo; }
            set { enableUntaggedDebugInfo = value; }
        }

        #region Log

        /// <summary>
        /// A new file is opened and closed on every call, which keeps each line on disk even if the
        /// game stops right after.
        /// </summary>
        public static void Log(string msg = null, string tag = null, bool neverDebug = false) {
            if (!EnableLog) {
                return;
            }
            var path = LogPath;
            // create a separation log file if specific type of debug info specified.
            var logName = "Log";

            // special categories dependent by the 'tag' in the first parameter
            if (separationLogList.Contains(new DeLoggerListItem(tag, true))) {
                logName += tag;
            }

            // None adds no date, so all lines go to a single file; Daily with tag "AI" gives a
            // name like "LogAI2024March05".
            switch (Interval) {
                case LoggingInterval.Yearly:
                    logName += DateTime.Now.ToString("yyyy");
                    break;
                case LoggingInterval.Monthly:
                    logName += DateTime.Now.ToString("yyyyMMMM");
                    break;
                case LoggingInterval.Daily:
                    logName += DateTime.Now.ToString("yyyyMMMMdd");
                    break;
                case LoggingInterval.Hourly:
                    logName += DateTime.Now.ToString("yyyyMMMMddHH");
                    break;
            }

            System.IO.Directory.CreateDirectory(path);
            path = path + "/" + logName + LOG_EXTENSION;
            var swr = new System.IO.StreamWriter(path, true);

            // one line logging
            var content = DateTime.Now.ToString("yyyyMMMMdd-HH:mm:ss| ") + (string.IsNullOrEmpty(tag) ? "" : tag + ": ") +
                          msg;
            // Echoing to the console is skipped for DEBUG-tagged lines, because those came from
            // Debug and echoing them would loop back.
            if (DebugLog && tag != DEBUG && !neverDebug) {
                Debug(content, LOG);
            }
            swr.WriteLine(content);
            swr.Flush();
            swr.Close();
        }

        #endregion

        #region Debug

        /// <summary>
        /// With neither tag list in use, every tagged message is printed.
        /// </summary>
        public static void Debug(string msg = null, string tag = null, bool neverLog = false) {
            if (!EnableDebug) {
                return;
            }
            // An empty message still prints, carrying the current time as its text.
            if (string.IsNullOrEmpty(msg)) {
                var now = DateTime.Now;
                msg = now.ToString();
            }


            if (string.IsNullOrEmpty(tag)) {
                if (!enableUntaggedDebugInfo) {
                    return;
                }
            }
            else {
                if (UseSensoredDebugList) {
                    var item = new DeLoggerListItem(tag, true);

                    // Lookup uses the struct's name-only comparer; the item is then fetched again
                    // to read its stored Allow flag.
                    if (sensorList.Contains(item, item)) {
                        var list = new List<DeLoggerListItem>(sensorList);
                        item = list.Find(target => target.Equals(item));
                        if (!item.Allow) {
                            return;
                        }
                    }
                    else {
                        // When the list is on, a tag that was never added is dropped.
                        return;
                    }
                }
            }
            var content = (string.IsNullOrEmpty(tag) ? "" : tag + ": ") + msg;
            UnityEngine.Debug.Log(content);

            if (DisplayDebugBox) {
                // This buffer only grows; nothing here trims or clears it.
                DeLogger.content = DeLogger.content + content + '\n';
            }

            // LOG-tagged lines came from Log, so writing them back would recurse between the two
            // methods.
            if (LogDebug && tag != LOG && !neverLog) {
                Log(content, DEBUG);
            }
        }

        #endregion

        #region List

        public static bool AddDebugList(ICollection<string> list, bool allowAll = true) {
            var succeeded = true;
            // Every entry is added; a duplicate or null entry only makes the result false.
            foreach (var str in list) {
                if (str != null) {
                    succeeded = sensorList.Add(new DeLoggerListItem(str, allowAll)) && succeeded;
                }
                else {
                    succeeded = false;
                }
            }
            return succeeded;
        }

        public static bool AddDebugList(string item, bool allow = true) {
            if (item == null) {
                return false;
            }
            return sensorList.Add(new DeLoggerListItem(item, allow));
        }

        /// <summary>
        /// Same rule as AddDebugList: every name is stored; a duplicate or null only makes the result
        /// false.
        /// </summary>
        public static bool AddSeparationLogList(ICollection<string> list) {
            var succeeded = true;
            foreach (var str in list) {
                if (str != null) {
                    succeeded = separationLogList.Add(new DeLoggerListItem(str, true)) && succeeded;
                }
                else {
                    succeeded = false;
                }
            }
            return succeeded;
        }

        public static bool AddSeparationLogList(string item) {
            if (item == null) {
                return false;
            }
            return separationLogList.Add(new DeLoggerListItem(item, true));
        }

        #endregion

        #region Inner Classes, Enums

        /// <summary>
        /// Hashing and equality look only at Name, so two items differing just in Allow count as
        /// duplicates in the sets.
        /// </summary>
        private struct DeLoggerListItem : IEqualityComparer<DeLoggerListItem> {
            private string name;
            private bool allow;

            public DeLoggerListItem(string name, bool allow) {
                this.name = name;
                this.allow = allow;
            }

            public string Name {
                get { return name; }
                set { name = value; }
            }

            public bool Allow {
                get { return allow; }
                set { allow = value; }
            }

            public bool Equals(DeLoggerListItem x, DeLoggerListItem y) {
                return x.Name == y.Name;
            }

            public int GetHashCode(DeLoggerListItem obj) {
                // A null name throws here, which is why the Add methods reject nulls first.
                return obj.name.GetHashCode();
            }
        }

        #endregion
    }
}
