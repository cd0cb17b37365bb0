// Stand-in for UnityEngine.Application (engine stand-in): scene loading by the build order, data path, quit, log event.
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static string persistentDataPath { get; private set; } = "";
        /// <summary>
        /// This is always false in this stub, unlike Unity, which gives true while running inside
        /// the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";

        internal static void Reset(string dataFolder)
        {
            persistentDataPath = dataFolder;
            systemLanguage = SystemLanguage.English;
            targetFrameRate = -1;
            loadedLevel = 0;
            loadedLevelName = "";
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static void Quit()
        {
            if (EngineHost.QuitRequested) return;
            EngineHost.QuitRequested = true;
            EngineHost.SendToAll("OnApplicationQuit");
        }

        /// <summary>
        /// This stub only logs the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void LoadLevel(string name) { LoadLevelAsync(name); }
        public static void LoadLevel(int index) { LoadLevelAsync(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLoad(IndexOf(name), false); }
        public static AsyncOperation LoadLevelAsync(int index) { return EngineHost.RequestLoad(index, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineHost.RequestLoad(IndexOf(name), true); }

        static int IndexOf(string name)
        {
            int index = EngineHost.SceneIndex(name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return index < 0 ? int.MaxValue : index;
        }
    }
}
