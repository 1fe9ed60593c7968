// Stand-in for UnityEngine (Unity 4): Resources (text files, registered prefabs, blank art), TextAsset, Application and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, null); }
        public static Object Load(string path, Type type)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab)) return prefab;
            string key = path + "|" + type;
            Object asset;
            if (loaded.TryGetValue(key, out asset)) return asset;
            string dir = Path.GetDirectoryName(Path.Combine(EngineHost.ResourcesFolder, path)), file = Path.GetFileName(path);
            string found = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file) : null;
            // A path with no file still yields a blank 1x1 Texture2D (also when no type is given),
            // an AudioClip or a Material. Unity returns null for a path with no asset.
            if (found != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
                asset = new TextAsset { name = file, bytes = File.ReadAllBytes(found) };
            else if (type == null || type == typeof(Texture) || type == typeof(Texture2D)) asset = new Texture2D(1, 1);
            else if (type == typeof(AudioClip)) asset = new AudioClip();
            else if (type == typeof(Material)) asset = new Material();
            else return null;
            asset.name = file;
            return loaded[key] = asset;
        }
        /// <summary>
        /// Does nothing here and returns void. Unity frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static int targetFrameRate { get; set; }
        public static void LoadLevel(string name) { if (Engine.inFrame) Engine.pendingLoad = name; else Engine.Load(name); }
        public static void OpenURL(string url) { EngineHost.Print("Application.OpenURL: " + url); }
        public static void Quit() { EngineHost.Print("Application.Quit: the program ends"); EngineHost.Quit = true; }
    }

    public sealed class WWW
    {
        public readonly string error;
        public readonly byte[] bytes = new byte[0];
        public bool isDone { get { return true; } }   // the file is read at once, in the constructor
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (!path.Contains("://") && File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open " + url;
        }
    }
}
