// Stand-in for the Unity engine, not the engine itself: the members that the game's scripts and the
// host call, and the engine's own part that runs them (scene loading, the frame loop, keys and a
// simulated clock).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Component {
        public GameObject gameObject { get; internal set; }
    }

    public class Transform : Component {
        internal Transform parent;
        readonly List<Transform> children = new List<Transform>();

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) {
            parent = p;
            p.children.Add(this);
        }
    }

    public class RectTransform : Transform {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public class GameObject {
        public string name;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object belongs to the scene being built, as in Unity.</summary>
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Like Unity's, finds only active objects.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class MonoBehaviour : Component {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class WaitForSecondsRealtime {
        internal readonly double until;

        public WaitForSecondsRealtime(float time) {
            until = Engine.time + time;
        }
    }

    public static class Input {
        public static bool GetKeyDown(string name) => Engine.keys.Contains(name);
    }

    public static class Application {
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "quiz-board");

        /// <summary>A real folder, created when missing; settable here so that a run can use another.</summary>
        public static string persistentDataPath {
            get {
                Directory.CreateDirectory(path);
                return path;
            }
            set => path = value;
        }

        public static void Quit() {
            Engine.Quitting = true;
        }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);

        public static void LogException(Exception e) {
            if (e is TargetInvocationException t) {
                e = t.InnerException;
            }
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>
    /// The engine's own part: the host registers how each scene is built, then runs frames. A frame
    /// advances the simulated clock by Step, calls Update on active behaviours, resumes coroutines
    /// whose wait has passed, and then loads the scene that was asked for, if any.
    /// </summary>
    public static class Engine {
        public const double Step = 0.01;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool Quitting { get; internal set; }
        internal static double time;
        internal static string pending;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<string> keys = new HashSet<string>();
        static readonly List<IEnumerator> routines = new List<IEnumerator>();

        /// <summary>The loaded scene's objects, in the order built.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Start(string scene) {
            Quitting = false;
            keys.Clear();
            pending = scene;
            Load();
        }

        /// <summary>The key is down in the next frame.</summary>
        public static void Press(string key) {
            keys.Add(key);
        }

        public static void Frame() {
            time += Step;
            foreach (MonoBehaviour b in Behaviours().Where(b => b.gameObject.activeInHierarchy).ToList()) {
                Call(b, "Update");
            }
            foreach (IEnumerator r in routines.ToList()) {
                if (!(r.Current is WaitForSecondsRealtime w) || time >= w.until) {
                    Resume(r);
                }
            }
            keys.Clear();
            if (pending != null) {
                Load();
            }
        }

        internal static void Resume(IEnumerator routine) {
            routines.Remove(routine);
            try {
                if (routine.MoveNext()) {
                    routines.Add(routine);
                }
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        static void Load() {
            string scene = pending;
            pending = null;
            objects.Clear();
            routines.Clear();
            Scenes[scene]();
            foreach (MonoBehaviour b in Behaviours().ToList()) {
                Call(b, "Awake");
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>());

        static void Call(MonoBehaviour b, string method) {
            try {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>As in Unity, the scene is loaded at the next frame.</summary>
        public static void LoadScene(string sceneName) {
            Engine.pending = sceneName;
        }
    }
}
