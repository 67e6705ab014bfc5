// Stand-in for UnityEngine (the Unity engine): PlayerPrefs, JsonUtility, Resources, Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder the program runs from, without a trailing slash.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        /// <summary>$BALLINTO_DATA when set, else a BallInto folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("BALLINTO_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "BallInto");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate = -1;

        /// <summary>Every address OpenURL was given, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        /// <summary>
        /// Unlike Unity, which hands the address to the system to open, this stub only appends it
        /// to OpenedURLs and logs it.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    /// <summary>Kept in memory; loaded on first use from PlayerPrefs.json under persistentDataPath, written by Save.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store S
        {
            get
            {
                if (store == null)
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                return store;
            }
        }

        static void Put<T>(Dictionary<string, T> into, string key, T value)
        {
            DeleteKey(key);
            into[key] = value;
        }

        public static void SetInt(string key, int value) => Put(S.ints, key, value);
        public static void SetFloat(string key, float value) => Put(S.floats, key, value);
        public static void SetString(string key, string value) => Put(S.strings, key, value);
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            S.ints.Remove(key);
            S.floats.Remove(key);
            S.strings.Remove(key);
        }

        public static void DeleteAll() => store = new Store();
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(S));

        /// <summary>For the host's reset: every value gone, the file too.</summary>
        internal static void Wipe()
        {
            store = new Store();
            if (File.Exists(file)) File.Delete(file);
        }
    }

    /// <summary>Public fields of [Serializable] classes, structs, arrays and lists, through System.Text.Json.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Unlike Unity's JsonUtility, these options also read and write public properties that
        /// have a setter, never touch private [SerializeField] fields and don't need [Serializable]
        /// on the type.
        /// </summary>
        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };
        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions(Plain) { WriteIndented = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Plain);
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Plain);
    }

    public static class Resources
    {
        public static Object Load(string path) => Load<Object>(path);

        /// <summary>The asset the host registered under path, else a Sprite from `dataPath/Resources/path.png`, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Host.Assets.TryGetValue(path, out Object asset)) return asset as T;
            if (typeof(T).IsAssignableFrom(typeof(Sprite)) && File.Exists(Application.dataPath + "/Resources/" + path + ".png"))
            {
                // The sprite carries only the file's name and the image is never read, whereas a
                // sprite loaded by Unity holds its texture.
                var sprite = new Sprite { name = Path.GetFileName(path) };
                Host.Assets[path] = sprite;
                return sprite as T;
            }
            return null;
        }
    }

    public static partial class Host
    {
        static void ResetData()
        {
            PlayerPrefs.Wipe();
            Application.OpenedURLs.Clear();
            Application.targetFrameRate = -1;
            AudioSource.Played.Clear();
            AndroidJavaObject.Calls.Clear();
            Social.Reset();
        }
    }
}
