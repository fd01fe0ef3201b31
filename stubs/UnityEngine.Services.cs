// Stand-in for the Unity engine (UnityEngine): application, data, input, time, camera, logging.
// Unity is a whole engine and is not rebuilt here; the host (example/) sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityStub;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
        public static void LogError(object message) { Engine.Print("Error: " + message); }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame counts as exactly 1/30 s here, whatever real time passes, while in Unity it
        /// is the measured length of the previous frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get { return (float)Engine.time; } }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Set by the host (offline/online).</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        private static string m_PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static string persistentDataPath
        {
            get { return m_PersistentDataPath; }
            set { m_PersistentDataPath = value; PlayerPrefs.Reload(); }
        }

        public static string loadedLevelName { get; internal set; }

        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
        public static void OpenURL(string url) { Engine.Print("Application.OpenURL: " + url); }
        public static void Quit() { Engine.Print("Application.Quit"); Engine.QuitRequested = true; }
    }

    /// <summary>Reads Resources/&lt;path&gt;.json beside the program: {"type": class name, "fields": {...}}.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Clear() { loaded.Clear(); }

        public static Object Load(string path)
        {
            Object found;
            if (loaded.TryGetValue(path, out found)) return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            JObject json = JObject.Parse(File.ReadAllText(file));
            string typeName = (string)json["type"];
            Type type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null && typeof(ScriptableObject).IsAssignableFrom(t));
            if (type == null) return null;
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = path;
            JsonSerializer serializer = new JsonSerializer();
            serializer.Converters.Add(new SpriteConverter());
            using (JsonReader reader = json["fields"].CreateReader()) serializer.Populate(reader, asset);
            loaded[path] = asset;
            Engine.SendMessage(asset, "OnEnable");
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing and is done at once, unlike Unity, which frees unreferenced assets.
            // Assets cached by Load stay until Clear.
            return new AsyncOperation { isDone = true };
        }

        /// <summary>A sprite in the data is its name; it becomes a blank placeholder of that name.</summary>
        private class SpriteConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return objectType == typeof(Sprite); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.Value == null ? null : Sprite.Create((string)reader.Value, 100, 100);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((Sprite)value).name);
            }
        }
    }

    /// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath on Save().</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload() { values = null; }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        /// <summary>
        /// All types share one map of strings, so GetString on a key set by SetInt returns its
        /// digits, and GetInt on a non-numeric string throws FormatException. Unity keeps the types
        /// apart and returns the default instead.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        /// <summary>
        /// Only this writes to disk, while Unity also writes the preferences when the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }

    public enum TouchPhase
    {
        Moved
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>Fed by the host for one frame (UnityStub.Engine.Touches, Key).</summary>
    public static class Input
    {
        public static Touch[] touches { get { return Engine.touches; } }
        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key.ToString().ToLowerInvariant()); }
        public static bool GetKey(string name) { return Engine.keys.Contains(name.ToLowerInvariant()); }
        /// <summary>
        /// True on every frame the key is held, where Unity's GetKeyDown is true only in the frame
        /// the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return GetKey(key); }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    /// <summary>Orthographic only: the view is 2 * orthographicSize high and aspect times that wide.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first enabled camera, with no check of the MainCamera tag that Unity's Camera.main
        /// requires.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    /// <summary>A button is pressed in the frame for which the host gave its label.</summary>
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            Engine.GuiLabels.Add(text);
            return Engine.guiLabel == text;
        }
    }

    /// <summary>Editor drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
