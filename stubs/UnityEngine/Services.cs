// Stand-in for Unity's engine services: Debug (to the console), Application, PlayerPrefs (kept in a file),
// Random, Screen, SystemInfo, Input and KeyCode (no device: nothing is pressed), Cursor, Resources (no asset
// files), TextAsset, LayerMask (built-in layers, then the project's by first use), AnimationCurve/Keyframe and Gradient (evaluated), JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static partial class Debug
    {
        /// <summary>
        /// Fixed at true in this stub, so code guarded by it always runs; in Unity it is false in a
        /// release player.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }

        /// <summary>
        /// Writes to standard output. Unity sends the message to its console and player log. The
        /// context overloads below drop the object that Unity uses to point at the sender.
        /// </summary>
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        // Pauses the editor; a player has none.
        public static void Break() { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
        WSAPlayerX86 = 18,
        WSAPlayerX64 = 19,
        WSAPlayerARM = 20,
        TizenPlayer = 23,
        PSP2 = 24,
        PSM = 26,
        PS4 = 25,
        XboxOne = 27,
        Switch = 32
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Hungarian = 18, Italian = 21, Japanese = 22, Korean = 23,
        Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34, Ukrainian = 38, ChineseSimplified = 40, Unknown = 42
    }

    public enum ThreadPriority
    {
        BelowNormal = 1,
        High = 4
    }

    public static partial class Application
    {
        static string s_persistentDataPath;

        /// <summary>
        /// Fixed at true; Unity answers false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static RuntimePlatform platform
        {
            // Never an editor value here, only one of the three desktop players, with Linux for
            // any other system; Unity answers the editor platforms when run in the editor.
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        // The language of the user's culture.
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (culture.Parent != null && culture.Parent != CultureInfo.InvariantCulture) culture = culture.Parent;
                if (culture.Name == "zh-Hans") return SystemLanguage.ChineseSimplified;
                string english = culture.EnglishName;
                foreach (SystemLanguage language in Enum.GetValues(typeof(SystemLanguage)))
                    if (language.ToString() == english) return language;
                return SystemLanguage.Unknown;
            }
        }

        // A folder of the user's own: $UNITY_PERSISTENT_DATA_PATH, or "Game" in the local application data.
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(path))
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
                    Directory.CreateDirectory(path);
                    s_persistentDataPath = path;
                }
                return s_persistentDataPath;
            }
        }

        public static void Quit() { EngineLoop.Quit(); }

        // No browser: the request is logged.
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    // Preferences by key (an int, a float or a string each), written to PlayerPrefs.json in
    // Application.persistentDataPath on Save. A key read as another type than it holds answers the default.
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, object>();
                    if (File.Exists(FilePath) && JsonNode.Parse(File.ReadAllText(FilePath)) is JsonObject saved)
                    {
                        foreach (KeyValuePair<string, JsonNode> pair in saved)
                        {
                            JsonNode value = pair.Value["value"];
                            switch ((string)pair.Value["type"])
                            {
                                case "int": s_values[pair.Key] = (int)value; break;
                                case "float": s_values[pair.Key] = (float)value; break;
                                case "string": s_values[pair.Key] = (string)value; break;
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        /// <summary>
        /// Preferences reach the file only when Save is called; Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            JsonObject all = new JsonObject();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                all[pair.Key] = new JsonObject { ["type"] = type, ["value"] = JsonValue.Create(pair.Value) };
            }
            File.WriteAllText(FilePath, all.ToJsonString());
        }
    }

    public static partial class Random
    {
        static System.Random s_random = new System.Random();

        // From min (inclusive) to max (exclusive); min when the range is empty.
        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }

        // From min to max; max itself all but never, as NextDouble stays below 1.
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }

        /// <summary>
        /// Always below 1 here, as it comes from NextDouble; Unity's Random.value can return 1, and
        /// its float Range can return max.
        /// </summary>
        public static float value { get { return (float)s_random.NextDouble(); } }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }


        public static Quaternion rotation
        {
            get
            {
                Vector3 axis;
                do axis = insideUnitSphere; while (axis.sqrMagnitude < 1e-4f);
                return Quaternion.AngleAxis(Range(0f, 360f), axis);
            }
        }
    }

    public partial struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    // The window the game asked for; there is no display to query.
    public static partial class Screen
    {
        static Resolution s_resolution = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static int width { get { return s_resolution.width; } }
        public static int height { get { return s_resolution.height; } }
        public static float dpi { get { return 0f; } }
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution { get { return s_resolution; } }
        /// <summary>
        /// Only the one resolution in use; Unity lists every full-screen mode the display supports.
        /// </summary>
        public static Resolution[] resolutions { get { return new[] { s_resolution }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_resolution = new Resolution { width = width, height = height, refreshRate = s_resolution.refreshRate };
            fullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            SetResolution(width, height, fullscreen);
            s_resolution.refreshRate = preferredRefreshRate;
        }
    }

    // No graphics device: answers as a player run without one.
    public static partial class SystemInfo
    {
        public static bool supportsImageEffects { get { return false; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static string graphicsDeviceVendor { get { return ""; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
    }

    // No input device: nothing is pressed and the mouse stays put.
    public static partial class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public enum KeyCode
    {

        BackQuote = 96, Return = 13, PageUp = 280, PageDown = 281,
        Minus = 45,
        Plus = 43,
        Alpha1 = 49,
        M = 109,
        KeypadPlus = 270,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288,
        LeftControl = 306
    }

    public enum CursorLockMode
    {
        None = 0,
        Confined = 2
    }

    public static partial class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    // No asset files: Load answers null; the Objects alive are found.
    public static partial class Resources
    {
        public static T Load<T>(string path) where T : Object { return null; }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.Typed(Object.Find(type, true), type); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(null); }
    }

    // A text asset: the text it was made with.
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public partial struct LayerMask
    {
        // The engine's built-in layers; the project's own layers (its settings are not here) take the user
        // layers 8 to 31 in the order they are first named.
        static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        int m_mask;

        public int value { get { return m_mask; } set { m_mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_mask = intVal }; }

        /// <summary>
        /// A name not yet known gets the next free layer instead of -1 as in Unity. -1 comes only
        /// for a null or empty name, or for a new name once all 32 layers are named.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int layer = s_layers.IndexOf(layerName);
            if (layer >= 0 || s_layers.Count >= 32) return layer;
            s_layers.Add(layerName);
            return s_layers.Count - 1;
        }
    }

    public partial struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public int tangentMode { get; set; }
    }

    public enum WrapMode
    {
        Default = 0,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    // Keys sorted by time, evaluated as cubic Hermite segments from their tangents; clamped outside the keys.
    [Serializable]
    public partial class AnimationCurve
    {
        List<Keyframe> m_keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return m_keys.ToArray(); }
            set { m_keys = new List<Keyframe>(value); m_keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        }


        public int AddKey(Keyframe key)
        {
            if (m_keys.Exists(k => k.time == key.time)) return -1;
            int i = m_keys.FindIndex(k => k.time > key.time);
            if (i < 0) i = m_keys.Count;
            m_keys.Insert(i, key);
            return i;
        }

        // Replaces the key at index (keeping its old time if another key holds the new one); answers where it
        // lands once the keys are sorted again.
        public int MoveKey(int index, Keyframe key)
        {
            Keyframe old = m_keys[index];
            m_keys.RemoveAt(index);
            if (m_keys.Exists(k => k.time == key.time)) key.time = old.time;
            return AddKey(key);
        }

        public float Evaluate(float time)
        {
            if (m_keys.Count == 0) return 0f;
            if (time <= m_keys[0].time) return m_keys[0].value;
            Keyframe last = m_keys[m_keys.Count - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (m_keys[i].time < time) i++;
            Keyframe a = m_keys[i - 1], b = m_keys[i];
            float dt = b.time - a.time;
            float t = (time - a.time) / dt;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }

    public partial struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public partial struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    // Colour and alpha keys blended linearly; white when there are none.
    [Serializable]
    public partial class Gradient
    {
        GradientColorKey[] m_colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        /// <summary>
        /// The getter hands out the stored array itself, so editing its elements changes this
        /// gradient; Unity returns a copy that must be assigned back.
        /// </summary>
        public GradientColorKey[] colorKeys { get { return m_colorKeys; } set { m_colorKeys = Sorted(value, k => k.time); } }
        public GradientAlphaKey[] alphaKeys { get { return m_alphaKeys; } set { m_alphaKeys = Sorted(value, k => k.time); } }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Blend(m_colorKeys, time, k => k.time, k => (Vector4)k.color, Color.white);
            c.a = Blend(m_alphaKeys, time, k => k.time, k => new Vector4(k.alpha, 0f, 0f, 0f), Vector4.one).x;
            return c;
        }

        static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            T[] copy = (T[])keys.Clone();
            Array.Sort(copy, (a, b) => time(a).CompareTo(time(b)));
            return copy;
        }

        static Vector4 Blend<T>(T[] keys, float t, Func<T, float> time, Func<T, Vector4> value, Vector4 none)
        {
            if (keys == null || keys.Length == 0) return none;
            if (t <= time(keys[0])) return value(keys[0]);
            for (int i = 1; i < keys.Length; i++)
            {
                if (t > time(keys[i])) continue;
                float span = time(keys[i]) - time(keys[i - 1]);
                return Vector4.Lerp(value(keys[i - 1]), value(keys[i]), span > 0f ? (t - time(keys[i - 1])) / span : 1f);
            }
            return value(keys[keys.Length - 1]);
        }
    }

    // The fields Unity serializes (public or [SerializeField], not [NonSerialized]) to and from JSON.
    public static partial class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return Write(obj, 0).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        /// <summary>
        /// Any type is created here, one derived from Object too, whereas Unity refuses such a type
        /// with an ArgumentException and leaves it to FromJsonOverwrite.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object obj = Activator.CreateInstance(type, true);
            Fill(obj, JsonNode.Parse(json) as JsonObject);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Fill(objectToOverwrite, JsonNode.Parse(json) as JsonObject);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            // the game's classes and the graph owners of NodeCanvas they derive from (whose graph Unity serializes too)
            for (Type t = type; t != null && t != typeof(object) && (t.Assembly != typeof(Object).Assembly || t.Namespace == "NodeCanvas.Framework"); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
        }

        /// <summary>
        /// Nested classes and structs are written field by field whether or not they are marked
        /// [Serializable]; Unity skips fields whose type lacks that attribute.
        /// </summary>
        static JsonNode Write(object value, int depth)
        {
            if (value == null || depth > 10) return null;
            if (value is Object o) return new JsonObject { ["instanceID"] = o.GetInstanceID() };
            if (value is string str) return JsonValue.Create(str);
            if (value is bool flag) return JsonValue.Create(flag);
            if (value is char ch) return JsonValue.Create(ch.ToString());
            Type type = value.GetType();
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (type.IsPrimitive || value is decimal) return JsonNode.Parse(Convert.ToString(value, CultureInfo.InvariantCulture));
            if (value is IList list)
            {
                JsonArray array = new JsonArray();
                foreach (object e in list) array.Add(Write(e, depth + 1));
                return array;
            }
            if (value is ISerializationCallbackReceiver receiver) receiver.OnBeforeSerialize();
            JsonObject node = new JsonObject();
            foreach (FieldInfo f in Fields(type)) node[f.Name] = Write(f.GetValue(value), depth + 1);
            return node;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            if (type.Assembly == typeof(Object).Assembly && type.IsValueType)
                return type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            return SerializedFields(type);
        }

        static void Fill(object obj, JsonObject node)
        {
            if (node == null) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (node.TryGetPropertyValue(f.Name, out JsonNode v)) f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj)));
            if (obj is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
        }

        static object Read(JsonNode node, Type type, object current)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) return current;
            if (type == typeof(string)) return node.GetValue<string>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(node.ToJsonString().Trim('"'), type, CultureInfo.InvariantCulture);
            if (type.IsArray && node is JsonArray array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Count);
                for (int i = 0; i < array.Count; i++) result.SetValue(Read(array[i], type.GetElementType(), null), i);
                return result;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType && node is JsonArray items)
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (JsonNode item in items) result.Add(Read(item, type.GetGenericArguments()[0], null));
                return result;
            }
            object obj = current ?? Activator.CreateInstance(type, true);
            Fill(obj, node as JsonObject);
            return obj;
        }
    }
}
