// Stand-in for UnityEngine.Resources and TextAsset (engine stand-in): assets registered by the host or a test,
// and text files under the Resources folder copied beside the program.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public static class Resources
    {
        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            Object asset = EngineHost.FindAsset(path);
            if (asset != null && type.IsInstanceOfType(asset)) return asset;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                // Each call reads the file again into a new TextAsset, while Unity returns the
                // same loaded asset.
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type) { return EngineHost.FindAssets(path).Where(type.IsInstanceOfType).ToArray(); }

        /// <summary>
        /// Frees nothing and is done at once, while Unity frees unreferenced assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
        }
    }
}
