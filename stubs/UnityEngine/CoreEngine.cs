// Stand-in for Unity's player loop and its services (Time, Resources, PlayerPrefs, Application, Debug, Animator):
// the host (example program, tests) drives frames through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static event Action<string> SceneRequested;

        public static string RequestedScene { get; private set; }

        public static void Reset()
        {
            foreach (var go in objects.ToArray()) go.DestroyNow();
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            Resources.assets.Clear();
            SceneRequested = null;
            RequestedScene = null;
            Time.timeScale = 1f;
            Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0f;
        }

        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (float t = 0f; t < seconds; t += step) Frame(step);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (var b in Live()) if (!b.started && Active(b)) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per frame with the frame's deltaTime, not on Unity's
            // fixed timestep, which can run it zero or several times in one frame.
            foreach (var b in Live()) if (Live(b)) Call(b, "FixedUpdate");
            foreach (var b in Live()) if (Live(b)) Call(b, "Update");
            foreach (var co in coroutines.ToArray())
                if (!Live(co.owner) || !co.Step()) coroutines.Remove(co);
            foreach (var b in Live()) if (Live(b)) Call(b, "LateUpdate");
            foreach (var o in destroyQueue.ToArray()) o.DestroyNow();
            destroyQueue.Clear();
        }

        static Behaviour[] Live() =>
            objects.Where(go => !go.Root().isAsset && go.activeInHierarchy).SelectMany(go => go.components.OfType<Behaviour>()).ToArray();

        static bool Active(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static bool Live(Behaviour b) => Active(b) && b.started;

        static GameObject Root(this GameObject go) => go.transform.parent == null ? go : go.transform.parent.gameObject.Root();

        internal static void Call(Behaviour target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t != typeof(Behaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { null }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void RequestScene(string scene)
        {
            RequestedScene = scene;
            Time.timeSinceLevelLoad = 0f;
            SceneRequested?.Invoke(scene);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) go.isAsset = true;
            assets[path] = asset;
        }

        /// <summary>
        /// An unregistered path yields a new 1x1 Texture2D named after the path, where Unity
        /// returns null.
        /// </summary>
        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : new Texture2D(1, 1) { name = path };

        /// <summary>
        /// Nothing is unloaded here, and the returned operation reports progress 1 at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class AsyncOperation
    {
        public float progress => 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum SystemLanguage { English, Portuguese, Spanish }

    public static class Application
    {
        static string dataPath = Directory.GetCurrentDirectory();

        public static string persistentDataPath
        {
            get => dataPath;
            set { dataPath = value; PlayerPrefs.Load(); }
        }

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static int targetFrameRate { get; set; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values => values ??= Load();

        internal static Dictionary<string, string> Load() => values = File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void SetInt(string key, int value) => Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
        public static float GetFloat(string key) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : 0f;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class Animator : Behaviour
    {
        readonly List<(string trigger, float time, string method)> clips = new List<(string, float, string)>();
        readonly List<(float left, string method)> playing = new List<(float, string)>();

        public List<string> triggers { get; } = new List<string>();

        public void AddClip(string trigger, float time, string eventMethod) => clips.Add((trigger, time, eventMethod));

        /// <summary>
        /// The trigger is recorded and starts only the clips added with AddClip under that name.
        /// Each clip's event method is sent by SendMessage once its time runs out in Update, with
        /// no animation state machine as in Unity.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
            foreach (var clip in clips) if (clip.trigger == name) playing.Add((clip.time, clip.method));
        }

        void Update()
        {
            for (int i = 0; i < playing.Count; i++)
            {
                playing[i] = (playing[i].left - Time.deltaTime, playing[i].method);
                if (playing[i].left > 0f) continue;
                string method = playing[i].method;
                playing.RemoveAt(i--);
                SendMessage(method);
            }
        }
    }
}
