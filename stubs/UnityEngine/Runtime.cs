// Stand-in for the rest of UnityEngine's runtime surface that the game calls: Time, Input, Camera,
// Application, Debug, Resources, attributes, enums, yield instructions, and the component and asset
// classes (plain holders: no rendering, physics or sound).
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        /// <summary>
        /// Input is never pressed and the mouse always sits at the origin, whereas Unity reports
        /// the real device input.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static Vector3 mousePosition => new Vector3(0, 0, 0);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            var line = message?.ToString() ?? "Null";
            Engine.Log.Add(line);
            Engine.OnLog?.Invoke(line);
        }
    }

    public enum SystemLanguage { English = 10, Vietnamese = 39 }
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum ApplicationInstallMode { Unknown, Store, DeveloperBuild, Adhoc, Enterprise, Editor }

    public static class Application
    {
        // The prefs folder: StandIn.Engine.Reset's argument, else the PREFS_FOLDER setting, else a folder
        // under the user's local data.
        internal static string prefsFolder;
        internal static string persistentDataPath => prefsFolder ?? Environment.GetEnvironmentVariable("PREFS_FOLDER")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-standin");

        /// <summary>
        /// These report fixed values whatever machine the program runs on, unlike Unity, which
        /// reads them from the device and the build.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static string identifier => "com.example.game";
        public static ApplicationInstallMode installMode => ApplicationInstallMode.Unknown;
        public static string installerName => "";
        /// <summary>
        /// Only logs the URL, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, null);

        // A TextAsset from Resources/<path>.json|.txt beside the program; else the host's prefab for the
        // path; else a blank placeholder of the asked type (a GameObject by default).
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = path + "|" + systemTypeInstance;
            if (cache.TryGetValue(key, out var hit)) return hit;
            Object found = null;
            if (systemTypeInstance == null || systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in new[] { ".json", ".txt" })
                {
                    var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) { found = new TextAsset { text = File.ReadAllText(file) }; break; }
                }
            if (found == null) found = Engine.PrefabProvider?.Invoke(path);
            // Where Unity's Resources.Load returns null for a path with no asset, this builds a
            // blank placeholder instead.
            if (found == null)
            {
                var type = systemTypeInstance ?? typeof(GameObject);
                if (type == typeof(GameObject) || type == typeof(Object))
                    using (Engine.AssetScope()) found = Engine.NewObject(Path.GetFileName(path));
                else found = (Object)Activator.CreateInstance(type);
            }
            return cache[key] = found;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    // ---- yield instructions ----

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator root;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object wait;
        internal int frame;
        internal double resumeAt;
        internal bool done;
    }

    // ---- assets (blank placeholders) ----

    public class TextAsset : Object { public string text { get; internal set; } = ""; }
    public class Sprite : Object
    {
        /// <summary>
        /// The texture, rect and pivot are ignored, and the sprite is blank.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }
    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }
    public class Texture2D : Texture
    {
        internal byte[] bytes = new byte[0];
    }
    public class AudioClip : Object { }
    public class Font : Object { }
    public class AssetBundle : Object { }

    // ---- components (plain holders) ----

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Find<Camera>();
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Returns the point unchanged, whereas Unity maps screen pixels to world space through the
        /// camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) { }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } }
    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class EdgeCollider2D : Collider2D { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas in Unity it turns false once a
        /// non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }
}
