// Stand-in for the Unity engine's player loop, scene loading, time, input, saved preferences, application and log.
// Host is the engine's side that the example and the tests drive: scenes, frames, key presses, pause and a fresh start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Advertisements;
using SA.IOSNative.StoreKit;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        /// <summary>
        /// Every frame advances game time by this fixed step times Time.timeScale, unlike Unity,
        /// where the frame time follows the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Every line that the game and the stand-ins printed since the last Reset.</summary>
        public static readonly List<string> Lines = new List<string>();

        internal static bool building;
        internal static float time;
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static int pendingScene = -1;
        static AsyncOperation pendingLoad;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Every object that exists, hidden ones included.</summary>
        public static GameObject[] Objects => GameObject.all.ToArray();

        /// <summary>The file that PlayerPrefs are saved to; none keeps them in memory.</summary>
        public static string PrefsFile { set => PlayerPrefs.Open(value); }

        public static void AddScene(int buildIndex, string name, Action build) => scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);

        internal static int SceneIndex(string name) => scenes.First(s => s.Value.Key == name).Key;

        internal static AsyncOperation RequestLoad(int buildIndex)
        {
            pendingScene = buildIndex;
            return pendingLoad = new AsyncOperation();
        }

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad, builds the scene, then runs Awake and OnEnable.</summary>
        public static void Load(int buildIndex)
        {
            foreach (GameObject root in Roots().Where(g => !g.kept)) Object.DestroyImmediate(root);
            Print("Scene " + buildIndex + " (" + scenes[buildIndex].Key + ") loaded");
            building = true;
            try { scenes[buildIndex].Value(); }
            finally { building = false; }
            foreach (GameObject root in Roots()) GameObject.Sync(root);
        }

        static GameObject[] Roots() => GameObject.all.Where(g => g.transform.parent is null).ToArray();

        static MonoBehaviour[] Behaviours() => GameObject.all.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        /// <summary>One frame: Start, Update, due Invokes, coroutines, then the end of frame (destroys and scene loads).</summary>
        public static void Frame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.live && !mb.started))
            {
                mb.started = true;
                mb.Call("Start");
            }
            foreach (MonoBehaviour mb in Behaviours()) if (mb.live && mb.started) mb.Call("Update");
            foreach (Invocation i in invokes.Where(i => i.due <= time).ToArray())
            {
                invokes.Remove(i);
                if (i.target) i.target.Call(i.method);
            }
            foreach (var r in routines.ToArray())
            {
                if (!(r.Key && r.Key.gameObject.activeInHierarchy)) routines.Remove(r);
                else if (!(r.Value.Current is AsyncOperation op) || op.isDone)
                    if (!Step(r.Value)) routines.Remove(r);
            }
            foreach (GameObject g in doomed.ToArray()) Object.DestroyImmediate(g);
            doomed.Clear();
            if (pendingLoad != null)
            {
                AsyncOperation op = pendingLoad;
                pendingLoad = null;
                Load(pendingScene);
                op.isDone = true;
            }
        }

        internal static bool Step(IEnumerator routine)
        {
            try { return routine.MoveNext(); }
            catch (Exception e) { Print("Exception in a coroutine: " + e); return false; }
        }

        /// <summary>Runs frames for that many seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime) Frame();
        }

        /// <summary>Input.GetKeyDown answers true for that key during the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>Sends OnApplicationPause to every active behaviour, as when the app goes to or comes from the background.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.live)) mb.Call("OnApplicationPause", paused);
        }

        /// <summary>Puts the engine and the plug-in stand-ins back as at a fresh start; saved PlayerPrefs stay.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots()) Object.DestroyImmediate(root);
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            scenes.Clear();
            pressed.Clear();
            down.Clear();
            pendingLoad = null;
            time = 0;
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.Android;
            QuitRequested = false;
            AndroidInAppPurchaseManager.Reset();
            PaymentManager.Reset();
            Advertisement.Reset();
            Lines.Clear();
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            Lines.Add(line);
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Escape is the only key in this stub, while Unity's KeyCode names every key and button.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// This stub keeps only int values, unlike Unity's PlayerPrefs, which also stores floats
        /// and strings. Each SetInt and DeleteAll writes the file at once, where Unity writes on
        /// quit or on PlayerPrefs.Save.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path != null && File.Exists(path))
                foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('=')))
                    values[pair[0]] = int.Parse(pair[1]);
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>Android, the game's target, unless a test sets another.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        /// <summary>
        /// This is always false in this stub, while Unity answers true inside the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static string productName { get; set; }

        /// <summary>
        /// This stub only prints the URL, while Unity opens it in the browser or in the app that
        /// handles it.
        /// </summary>
        public static void OpenURL(string url) => Host.Print("Open URL: " + url);

        /// <summary>
        /// This only sets a flag, which ends the example's command loop, while Unity closes the
        /// player.
        /// </summary>
        public static void Quit()
        {
            Host.Print("Application quits");
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(Convert.ToString(message));
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.RequestLoad(Host.SceneIndex(sceneName));
    }
}
