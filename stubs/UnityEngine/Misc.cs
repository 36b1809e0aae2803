// Stand-in for the Unity engine (not Unity): logging, time, input, screen, application, saved
// preferences, resources, inspector attributes, camera and canvas, renderers, sprites,
// textures, audio, particles and 2D colliders, with the members the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public interface ILogger { bool logEnabled { get; set; } }

    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        /// <summary>
        /// Unity marks warnings and errors by log type; this stub only puts a text prefix in front
        /// of the line.
        /// </summary>
        public static void LogWarning(object message) => Write("[warning] " + message);
        public static void LogError(object message) => Write("[error] " + message);

        static void Write(string line)
        {
            if (!unityLogger.logEnabled) return;
            Engine.Log.Add(line);
            Engine.Output(line);
        }
    }

    public static class Time
    {
        public static float time => Engine.frame * Engine.FrameTime;
        /// <summary>
        /// Each frame here advances by the same fixed step, where Unity measures the real length of
        /// each frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float timeSinceLevelLoad => time - Engine.levelLoadTime;
    }

    public enum KeyCode { None = 0, Backspace = 8, Escape = 27 }

    /// <summary>Pointer and keys as the player sets them; edges last one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        static bool held, down, up;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
        internal static GameObject downTarget, overTarget;

        /// <summary>
        /// Only button 0 exists here: buttons 1 and 2 always read false, where Unity reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        /// <summary>
        /// Only "Cancel", tied to Escape, is known here; any other name gives false, where Unity
        /// looks the name up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string button) => button == "Cancel" && keysDown.Contains(KeyCode.Escape);

        internal static bool PointerWentDown => down;
        internal static bool PointerWentUp => up;

        /// <summary>host: the pointer goes down at a screen point, on a UI object or on none.</summary>
        public static void HostPointerDown(Vector2 screen, GameObject ui)
        {
            mousePosition = screen; held = true; down = true; downTarget = ui; overTarget = ui;
        }
        /// <summary>host: the pointer moves to a screen point, over a UI object or none.</summary>
        public static void HostPointerMove(Vector2 screen, GameObject ui) { mousePosition = screen; overTarget = ui; }
        /// <summary>host: the pointer goes up.</summary>
        public static void HostPointerUp() { if (held) { held = false; up = true; } }
        public static bool HostPointerHeld => held;
        public static void HostKeyDown(KeyCode key) { keysDown.Add(key); keysHeld.Add(key); }
        public static void HostKeyUp(KeyCode key) { if (keysHeld.Remove(key)) keysUp.Add(key); }

        internal static void EndFrame() { down = up = false; downTarget = null; keysDown.Clear(); keysUp.Clear(); }
        internal static void Reset()
        {
            EndFrame(); held = false; overTarget = null; keysHeld.Clear(); multiTouchEnabled = true;
            mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 unless the host sets it, where Unity reports
        /// the real display.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        /// <summary>host: the package name the activity reports.</summary>
        public static string identifier { get; } = "com.example.standin";
        public static string loadedLevelName => Engine.activeScene;

        public static void LoadLevel(string name) => Engine.RequestLoad(Engine.SceneIndex(name), name);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            if (Engine.RequestLoad(Engine.SceneIndex(name), name)) Engine.pendingAsync.Add(op);
            else op.isDone = true;
            return op;
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            Engine.OpenedUrls.Add(url);
        }
    }

    /// <summary>Kept in a file outside the repository (host: FilePath), read at first use and
    /// written by Save.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath { get; set; } = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        /// <summary>The file holds a line "i, key, value" (tab-separated, key escaped) per int.</summary>
        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (var p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3 && p[0] == "i"))
                        values[Uri.UnescapeDataString(p[1])] = int.Parse(p[2], CultureInfo.InvariantCulture);
                return values;
            }
        }

        /// <summary>host: forget what was read, so the next use reads the file again.</summary>
        public static void Reload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(kv =>
                "i\t" + Uri.EscapeDataString(kv.Key) + "\t" + kv.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>>();

        /// <summary>host: what Resources.Load finds at path, made at its first load.</summary>
        public static void Register(string path, Func<Object> make) => factories[path] = make;

        public static Object Load(string path)
        {
            if (registry.TryGetValue(path, out var o)) return o;
            if (!factories.TryGetValue(path, out var make)) return null;
            return registry[path] = Engine.CreateAsset(make);
        }
        public static Object Load(string path, Type type) { var o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        /// <summary>
        /// Nothing is unloaded here and the operation is done at once, unlike Unity, which frees
        /// assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    /// <summary>Orthographic, ten world units tall, looking from its own position.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main =>
            Engine.WorldObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public float aspect => Screen.width / (float)Screen.height;

        float UnitsPerPixel => orthographicSize * 2f / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            new Vector3(transform.position.x + (p.x - Screen.width / 2f) * UnitsPerPixel,
                        transform.position.y + (p.y - Screen.height / 2f) * UnitsPerPixel, transform.position.z + p.z);
        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3((p.x - transform.position.x) / UnitsPerPixel + Screen.width / 2f,
                        (p.y - transform.position.y) / UnitsPerPixel + Screen.height / 2f, p.z - transform.position.z);
    }

    public sealed class Canvas : Behaviour
    {
        public float planeDistance = 100f;
        public bool overrideSorting;
    }

    public class Renderer : Behaviour { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>A blank placeholder with a name.</summary>
    public sealed class Sprite : Object
    {
        /// <summary>host: a named placeholder sprite.</summary>
        public static Sprite Placeholder(string name) => new Sprite { name = name };
    }

    public enum TextureFormat { RGBA32 = 4 }
    public enum FilterMode { Bilinear }

    public class Texture : Object { public FilterMode filterMode; }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) => pixels = new Color[width * height];
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public void Apply() { }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>host: seconds the clip plays.</summary>
        public float length;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        bool playing;
        float startTime;

        public bool isPlaying => playing && (loop || clip == null || clip.length <= 0 || Time.time - startTime < clip.length);
        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() => playing = false;
    }

    public static class AudioListener { public static bool pause { get; set; } }

    public sealed class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        bool playing;
        /// <summary>
        /// isPlaying stays true until Stop here, whereas Unity's turns false once a non-looping
        /// system has finished.
        /// </summary>
        public bool isPlaying => playing;
        public void Play() => playing = true;
        /// <summary>
        /// withChildren is ignored here and no child systems start; Unity plays child particle
        /// systems when it is true.
        /// </summary>
        public void Play(bool withChildren) => playing = true;
        public void Stop() => playing = false;
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        /// <summary>The front-most (lowest z, then last drawn) live box collider under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hits = Engine.LiveComponents<BoxCollider2D>().Where(c => c.enabled && Contains(c, origin)).ToList();
            var best = hits.Select((c, i) => (c, i)).OrderBy(h => h.c.transform.position.z).ThenByDescending(h => h.i)
                .Select(h => h.c).FirstOrDefault();
            return new RaycastHit2D { collider = best };
        }

        /// <summary>
        /// Rotation and collider offset are not applied here, unlike Unity's box test.
        /// </summary>
        static bool Contains(BoxCollider2D c, Vector2 p)
        {
            Vector3 s = c.transform.lossyScale, pos = c.transform.position;
            float hw = Math.Abs(c.size.x * s.x) / 2, hh = Math.Abs(c.size.y * s.y) / 2;
            return Math.Abs(p.x - pos.x) <= hw && Math.Abs(p.y - pos.y) <= hh;
        }
    }
}
