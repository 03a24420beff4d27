// Stand-in for Unity's player loop: scene switching, Awake/Start/Update, coroutines, the clock and
// the console. player/ registers the scene builders and drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Stubs
{
    public static class Engine
    {
        public static TextWriter Output = Console.Out;
        public static float DeltaTime = 1f / 30f;
        internal static float Time;
        public static string Scene;
        public static bool QuitRequested;
        public static string PrefsPath = "PlayerPrefs.txt";
        public static Vector3 MousePosition;
        internal static readonly System.Random Random = new System.Random();

        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly List<(Object target, float at)> destroyLater = new List<(Object, float)>();
        static string pendingScene;
        static bool building;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float waitUntil;
        }

        public static void AddScene(string name, Action build)
        {
            if (!builders.ContainsKey(name))
            {
                sceneNames.Add(name);
            }
            builders[name] = build;
        }

        public static void Print(string line)
        {
            Output.WriteLine(line);
        }

        /// <summary>A script's exception is printed, as Unity's console would, and the frame goes on.</summary>
        public static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // Only the first line of the stack trace is printed, while Unity's console keeps the
            // whole trace with the entry.
            string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Print(e.GetType().Name + ": " + e.Message + " " + at);
        }

        /// <summary>Everything is dropped, as when the app starts again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                Object.DestroyImmediate(go);
            }
            objects.Clear();
            routines.Clear();
            destroyLater.Clear();
            keysDown.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            AudioSource.playing.Clear();
            Messenger.Cleanup();
            ADControl.reset();
            PlayerPrefs.reload();
            pendingScene = null;
            Scene = null;
            QuitRequested = false;
            Time = 0;
            MousePosition = Vector3.zero;
        }

        /// <summary>Makes a built object a prefab: an asset that runs nothing until instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            return go;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>Switches now: the old scene goes but for what DontDestroyOnLoad kept, the builder
        /// runs, Awake reaches the new objects and OnLevelWasLoaded every object, before any Start.</summary>
        public static void Load(string name)
        {
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                Print("scene '" + name + "' has no builder");
                return;
            }
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null && !go.keep)
                {
                    Object.DestroyImmediate(go);
                }
            }
            Scene = name;
            Print("scene: " + name);
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parent == null)
                {
                    Awaken(go);
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                Call(b, "OnLevelWasLoaded", sceneNames.IndexOf(name), true);
            }
        }

        /// <summary>One frame: Start where due, Update, coroutines, tweens, clips, delayed destroys,
        /// then the scene switch that Application.LoadLevel asked for.</summary>
        public static void Frame()
        {
            List<MonoBehaviour> list = Behaviours();
            foreach (MonoBehaviour b in list)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in list)
            {
                if (b.started && Runs(b))
                {
                    Call(b, "Update");
                }
            }
            foreach (Routine r in routines.ToList())
            {
                // A routine ends here once its script is disabled, while Unity keeps running a
                // disabled script's coroutines and stops them only when its GameObject goes
                // inactive or is destroyed.
                if (!Runs(r.owner))
                {
                    routines.Remove(r);
                }
                else if (Time >= r.waitUntil && !Step(r))
                {
                    routines.Remove(r);
                }
            }
            DG.Tweening.DOTween.Step(DeltaTime);
            AudioSource.Step(DeltaTime);
            Time += DeltaTime;
            keysDown.Clear();
            foreach (var d in destroyLater.ToList())
            {
                if (Time >= d.at)
                {
                    destroyLater.Remove(d);
                    Object.DestroyImmediate(d.target);
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        static bool Runs(MonoBehaviour b)
        {
            return b != null && b.enabled && b.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.components.OfType<MonoBehaviour>());
                }
            }
            return list;
        }

        internal static void Created(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Removed(GameObject go)
        {
            objects.Remove(go);
        }

        internal static void DestroyAfter(Object target, float t)
        {
            destroyLater.Add((target, Time + t));
        }

        /// <summary>Awake for the scripts of an active scene object and its children, once each.</summary>
        internal static void Awaken(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        /// <summary>Calls a script's method of any visibility, with the argument where it takes one.</summary>
        internal static bool Call(MonoBehaviour b, string method, object arg = null, bool hasArg = false)
        {
            MethodInfo[] named;
            if (!methods.TryGetValue((b.GetType(), method), out named))
            {
                named = Hierarchy(b.GetType()).SelectMany(t => t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(m => m.Name == method && m.GetParameters().Length <= 1).ToArray();
                methods[(b.GetType(), method)] = named;
            }
            MethodInfo without = named.FirstOrDefault(m => m.GetParameters().Length == 0);
            MethodInfo withArg = !hasArg ? null : named.FirstOrDefault(m => m.GetParameters().Length == 1 && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
            MethodInfo found = withArg ?? without;
            if (found == null)
            {
                return false;
            }
            try
            {
                object result = found.Invoke(b, found == withArg ? new[] { arg } : null);
                if (result is IEnumerator e)
                {
                    b.StartCoroutine(e);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }

        static IEnumerable<Type> Hierarchy(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                yield return t;
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r))
            {
                routines.Add(r);
            }
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds, a nested IEnumerator included, waits one frame:
            // with Time at 2.0 and steps of 1/30, waitUntil is about 2.017, which the next frame's
            // 2.033 passes. Unity instead runs a yielded IEnumerator as a nested coroutine and
            // resumes only after it ends.
            r.waitUntil = Time + (wait == null ? DeltaTime / 2 : wait.seconds);
            return true;
        }
    }
}
