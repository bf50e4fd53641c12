// Stand-in for the Unity engine's runtime services: Time, Input, PlayerPrefs, Application, Resources, JsonUtility, Debug, layers, scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal const float frame = 0.02f;
        static double now;
        public static float timeScale = 1f;
        /// <summary>
        /// Every frame counts as a fixed 0.02 seconds times timeScale, whereas Unity measures the
        /// real time the frame took.
        /// </summary>
        public static float deltaTime => frame * timeScale;
        public static float fixedDeltaTime => frame;
        public static float time => (float)now;
        public static int frameCount { get; private set; }

        internal static void Reset() { now = 0; timeScale = 1f; frameCount = 0; }
        internal static void Advance() { now += deltaTime; frameCount++; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9
    }

    /// <summary>Keys, axes and the accelerometer, as the host sets them for the coming frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration;

        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        /// <summary>
        /// An axis the host never set reads as 0 here, whereas Unity throws for an axis that is not
        /// set up.
        /// </summary>
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        public static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { down.Clear(); held.Clear(); up.Clear(); axes.Clear(); acceleration = Vector3.zero; }
    }

    /// <summary>Kept in a JSON file under Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs;
        static string loaded_from;

        static string File_path => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, JsonElement> Prefs()
        {
            if (prefs == null || loaded_from != File_path)
            {
                loaded_from = File_path;
                prefs = File.Exists(File_path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(File_path)) : new Dictionary<string, JsonElement>();
            }
            return prefs;
        }

        static void Set(string key, object value)
        {
            Prefs()[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static bool HasKey(string key) => Prefs().ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs().Remove(key)) Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int default_value = 0) =>
            Prefs().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : default_value;
        /// <summary>
        /// A key stored with SetInt also reads back through GetFloat here, whereas in Unity a key
        /// of another type gives the default.
        /// </summary>
        public static float GetFloat(string key, float default_value = 0f) =>
            Prefs().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : default_value;
        public static string GetString(string key, string default_value = "") =>
            Prefs().TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : default_value;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File_path));
            File.WriteAllText(File_path, JsonSerializer.Serialize(Prefs()));
        }
    }

    public enum SystemLanguage { English = 10, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        internal static bool quit;
        /// <summary>
        /// This is the user's local application data folder itself, not Unity's per-product folder,
        /// so projects run on one machine share a single playerprefs.json.
        /// </summary>
        public static string persistentDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "en" => SystemLanguage.English,
            "es" => SystemLanguage.Spanish,
            _ => SystemLanguage.Unknown
        };

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quit = true;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, List<GameObject>> prefabs = new Dictionary<string, List<GameObject>>();

        /// <summary>The host's prefab registry: what LoadAll(path) returns.</summary>
        public static void Register(string path, GameObject prefab)
        {
            if (!prefabs.TryGetValue(path, out var list)) prefabs[path] = list = new List<GameObject>();
            list.Add(prefab);
        }

        public static void Clear() => prefabs.Clear();

        public static T Load<T>(string path) where T : Object
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*").FirstOrDefault();
            // Only a TextAsset is ever made, so asking for any other T gives null. A missing
            // folder makes Directory.GetFiles throw, whereas Unity's Resources.Load returns null.
            return file == null ? null : new TextAsset { text = File.ReadAllText(file), name = Path.GetFileName(path) } as T;
        }

        public static Object[] LoadAll(string path, Type type) =>
            prefabs.TryGetValue(path, out var list) ? list.Where(type.IsInstanceOfType).ToArray<Object>() : new Object[0];
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public enum ShadowQuality { Disable, HardOnly, All }

    public static class QualitySettings
    {
        static int level = 2;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static void SetQualityLevel(int value) => level = value;
        public static int GetQualityLevel() => level;
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        public int value;

        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        /// <summary>The host names a user layer, as the project's tag manager does.</summary>
        public static void Add(int layer, string name) => names[layer] = name;

        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal int frames;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : frames >= 3 ? 0.9f : frames * 0.3f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "", next;
        static AsyncOperation loading;

        /// <summary>The host's scene: a builder that makes its objects.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string name)
        {
            // An unregistered scene throws here, whereas Unity logs an error and keeps the current
            // scene.
            if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            next = name;
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            LoadScene(name);
            next = null;
            return loading = new AsyncOperation { scene = name };
        }

        internal static void Reset() { active = ""; next = null; loading = null; }

        internal static void EndFrame()
        {
            if (loading != null)
            {
                loading.frames++;
                if (loading.allowSceneActivation && loading.frames > 3) next = loading.scene;
            }
            if (next == null) return;
            string name = next;
            next = null;
            var op = loading;
            loading = null;
            foreach (var g in Engine.objects.Where(g => g.transform.parent == null).ToList()) Engine.DestroyNow(g);
            active = name;
            Debug.Log("Scene loaded: " + name);
            Engine.BuildScene(builders[name]);
            if (op != null) op.isDone = true;
        }
    }
}
