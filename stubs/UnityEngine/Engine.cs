// UnityEngine stand-in: the frame loop, coroutines and messages, time, input, levels, PlayerPrefs and WWW.
// Engine is the stand-in's own handle for the start (example/) and the tests: levels, frames and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<Action> levels = new List<Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int? nextLevel;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double clock;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        // One frame: Start, Update, coroutines and timers, LateUpdate, rigidbodies, OnGUI, then the destroyed objects go.
        public static void Frame()
        {
            if (nextLevel is int level)
            {
                nextLevel = null;
                doomed.AddRange(objects);
                Remove();
                routines.Clear();
                started.Clear();
                Debug.Log("Level " + level + " loaded");
                levels[level]();
            }
            Time.frameCount++;
            // deltaTime is fixed at a sixtieth of a second times timeScale, so game time advances
            // in exact steps. Unity instead measures the real length of each frame.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time = (float)(clock += Time.deltaTime);
            if (Input.down.Contains("escape")) Screen.lockCursor = false;
            var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            // This loop sends only Start, Update, LateUpdate and OnGUI. Awake, OnEnable,
            // FixedUpdate and OnDestroy, which Unity sends, never come from it.
            foreach (var b in behaviours)
                if (b.enabled && started.Add(b)) Call(b, "Start", null);
            Each(behaviours, "Update");
            foreach (var r in routines.ToArray())
                if (r.owner != null && r.owner.destroyed) routines.Remove(r);
                else if (r.frame < Time.frameCount && (r.body.Current is WWW www ? www.task.Wait(10000) : Time.time >= r.until)) Step(r);
            Each(behaviours, "LateUpdate");
            // Rigidbodies move once per rendered frame here, not on Unity's fixed physics step.
            foreach (var body in objects.SelectMany(g => g.components.OfType<Rigidbody>()).ToArray()) body.Move();
            GUI.drawn.Clear();
            Each(behaviours, "OnGUI");
            foreach (var text in objects.SelectMany(g => g.components.OfType<GUIText>()).Where(t => t.enabled))
                GUI.drawn.Add("GUIText " + text.transform.position + " " + text.anchor + " \"" + text.text + "\"");
            GUI.click = GUI.typed = null;
            Input.down.Clear();
            Remove();
        }

        // The group stack is reset after each call (only OnGUI uses it).
        static void Each(MonoBehaviour[] behaviours, string method)
        {
            foreach (var b in behaviours)
                if (b.enabled && started.Contains(b))
                {
                    Call(b, method, null);
                    GUI.groups.Clear();
                }
        }

        static void Remove()
        {
            foreach (var g in doomed.ToArray().SelectMany(d => d.Tree()))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
            doomed.Clear();
        }

        public static void Quit()
        {
            foreach (var b in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()) Call(b, "OnApplicationQuit", null);
        }

        // Keeps an object and its children out of the level: only Instantiate uses it.
        public static void Prefab(GameObject g)
        {
            foreach (var d in g.Tree())
            {
                d.prefab = true;
                objects.Remove(d);
            }
        }

        public static void Hold(string key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void Release(string key) => Input.held.Remove(key);
        public static void Click(string text) => GUI.click = GUI.Fold(text);
        public static void Type(string text) => GUI.typed = text;

        // Calls a script's method by name, of any visibility, with the value if it takes one; an IEnumerator it
        // returns runs as a coroutine; an exception is printed and the frame goes on.
        internal static void Call(MonoBehaviour b, string name, object value)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            if (m == null) return;
            try
            {
                if (m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator routine) StartRoutine(b, routine);
            }
            catch (Exception e)
            {
                Error(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

        static void Step(Routine r)
        {
            r.frame = Time.frameCount;
            routines.Remove(r);
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Error(e);
                return;
            }
            if (r.body.Current is WaitForSeconds w) r.until = Time.time + w.seconds;
            routines.Add(r);
        }

        static void Error(Exception e) =>
            Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    // The project's input settings: Fire1 = mouse 0 or left ctrl, Reload = r, AccessStore = tab or q.
    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        static int resetFrame = -1;

        static readonly Dictionary<string, string[]> buttons = new Dictionary<string, string[]>
        {
            ["Fire1"] = new[] { "mouse0", "left ctrl" },
            ["Reload"] = new[] { "r" },
            ["AccessStore"] = new[] { "tab", "q" },
        };

        static bool On(HashSet<string> keys, string key) => resetFrame != Time.frameCount && keys.Contains(key);
        public static bool GetButton(string buttonName) => buttons[buttonName].Any(k => On(held, k));
        public static bool GetButtonDown(string buttonName) => buttons[buttonName].Any(k => On(down, k));
        public static bool GetKeyDown(string name) => On(down, name);
        public static bool GetMouseButton(int button) => On(held, "mouse" + button);
        public static void ResetInputAxes() => resetFrame = Time.frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 600 by 450 whatever the window, while Unity reports the real
        /// size.
        /// </summary>
        public static int width => 600;
        public static int height => 450;
        public static bool lockCursor;
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Engine.nextLevel = index;
        public static bool CanStreamedLevelBeLoaded(int levelIndex) => levelIndex < Engine.levels.Count;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Keeps its strings in a file, so they survive a restart.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept as tab-separated lines in a text file under the user's application data
        /// folder, not in Unity's per-platform store.
        /// </summary>
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CubeShooter", "PlayerPrefs.txt");

        static Dictionary<string, string> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static string GetString(string key) => Read().TryGetValue(key, out var value) ? value : "";

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    // A real HTTP GET in the background (through http_proxy where it is set); data is "" and error set on failure.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        internal readonly Task task;
        public string data = "", error;

        public WWW(string url) => task = Get(url);

        async Task Get(string url)
        {
            try
            {
                data = await client.GetStringAsync(url);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
