// Stand-in for the Unity engine: the player loop and the host side that example/ and the tests drive
// (scene builders, frames, input, layers, reset). Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double until;
            public bool endOfFrame;
            public int frame;
        }

        internal static List<Transform> roots = new List<Transform>();
        internal static List<Collider2D> colliders = new List<Collider2D>();
        internal static List<Object> destroying = new List<Object>();
        internal static string[] layers = new string[32];
        internal static double time;
        internal static int frame;
        static List<Routine> routines = new List<Routine>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string loading;
        static bool building;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool quit;

        /// <summary>
        /// Empties the whole world: objects, scenes, time, input, layers, physics and the quit flag.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList())
            {
                DestroyNow(root.gameObject);
            }
            colliders.Clear();
            destroying.Clear();
            routines.Clear();
            scenes.Clear();
            layers = new string[32];
            time = 0;
            frame = 0;
            loading = null;
            quit = false;
            Input.Clear();
            Physics2D.ignored = new bool[32, 32];
        }

        public static void SetLayer(int layer, string name)
        {
            layers[layer] = name;
        }

        public static void AddScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        /// <summary>
        /// Loads a scene at once, as the player does with the first scene.
        /// </summary>
        public static void LoadScene(string name)
        {
            Console.WriteLine("Scene: " + name);
            foreach (var root in roots.Where(t => !t.gameObject.kept).ToList())
            {
                DestroyNow(root.gameObject);
            }
            building = true;
            scenes[name]();
            building = false;
            foreach (var root in roots.ToList())
            {
                Wake(root.gameObject);
            }
            foreach (var root in roots.Where(t => t.gameObject.kept).ToList())
            {
                Broadcast(root.gameObject, "OnLevelWasLoaded", scenes.Keys.ToList().IndexOf(name));
            }
        }

        internal static void RequestScene(string name)
        {
            loading = name;
        }

        public static void Key(KeyCode key, bool down)
        {
            (down ? Input.keysDown : Input.keysUp).Add(key);
        }

        public static void Button(string name, bool down)
        {
            (down ? Input.buttonsDown : Input.buttonsUp).Add(name);
        }

        public static void Axis(string name, float value)
        {
            Input.axes[name] = value;
        }

        public static void Run(int frames)
        {
            for (var i = 0; i < frames && !quit; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// One frame of 1/60 s: Start, FixedUpdate, physics and triggers, Start, Update, coroutines,
        /// OnGUI, end-of-frame coroutines, then destroys and scene loads.
        /// </summary>
        static void Step()
        {
            frame++;
            time += Time.deltaTime;
            StartAll();
            Each("FixedUpdate");
            Physics2D.Simulate();
            StartAll();
            // This stub's frame never sends LateUpdate, and nothing here sends OnEnable or
            // OnDisable, all of which Unity calls on scripts.
            Each("Update");
            Resume(false);
            Each("OnGUI");
            Resume(true);
            while (destroying.Count > 0 || loading != null)
            {
                foreach (var obj in destroying.ToList())
                {
                    DestroyNow(obj);
                }
                destroying.Clear();
                if (loading != null)
                {
                    var name = loading;
                    loading = null;
                    LoadScene(name);
                }
            }
            Input.Clear();
        }

        /// <summary>
        /// The object and all below it, parents first.
        /// </summary>
        internal static List<GameObject> Tree(GameObject root, List<GameObject> list = null)
        {
            list = list ?? new List<GameObject>();
            list.Add(root);
            foreach (var child in root.transform.children)
            {
                Tree(child.gameObject, list);
            }
            return list;
        }

        internal static IEnumerable<GameObject> All()
        {
            var list = new List<GameObject>();
            foreach (var root in roots)
            {
                Tree(root.gameObject, list);
            }
            return list.Where(g => g.activeInHierarchy);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return All().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void StartAll()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                if (behaviour.gameObject.activeInHierarchy && !behaviour.IsDestroyed)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            }
        }

        static void Each(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b.started && Find(b.GetType(), message) != null))
            {
                if (behaviour.gameObject.activeInHierarchy && !behaviour.IsDestroyed)
                {
                    Call(behaviour, message, null);
                }
            }
        }

        internal static void Broadcast(GameObject root, string message, object value)
        {
            foreach (var gameObject in Tree(root))
            {
                gameObject.SendMessage(message, value);
            }
        }

        /// <summary>
        /// Awake on each script of an active object, once; while a scene is being built, after the
        /// builder returns.
        /// </summary>
        internal static void Wake(GameObject root)
        {
            if (building || !root.activeInHierarchy)
            {
                return;
            }
            foreach (var gameObject in Tree(root).Where(g => g.activeInHierarchy))
            {
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake", null);
                }
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            MethodInfo method;
            if (!methods.TryGetValue((type, name), out method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        internal static void Call(MonoBehaviour behaviour, string name, object value)
        {
            var method = Find(behaviour.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // In this stub, an exception from a script leaves Run with its own stack trace and
                // ends the frame; Unity instead logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
            return new Coroutine();
        }

        static bool Advance(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                return false;
            }
            // Only WaitForSeconds and WaitForEndOfFrame are told apart here: any other yielded
            // value, a Coroutine or IEnumerator included, resumes on the next frame, whereas Unity
            // waits for a yielded coroutine to finish.
            var wait = routine.steps.Current as WaitForSeconds;
            routine.until = wait != null ? time + wait.seconds - 1e-6 : 0;
            routine.endOfFrame = routine.steps.Current is WaitForEndOfFrame;
            routine.frame = frame;
            return true;
        }

        /// <summary>
        /// Coroutines of inactive or destroyed objects stop, as in Unity.
        /// </summary>
        static void Resume(bool endOfFrame)
        {
            foreach (var routine in routines.ToList())
            {
                if (routine.owner.IsDestroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.endOfFrame == endOfFrame && time >= routine.until && (endOfFrame || routine.frame < frame) && !Advance(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        /// <summary>
        /// Destroying sends no OnDestroy or OnDisable to scripts in this stub, unlike Unity;
        /// objects are only flagged, unlinked and dropped from the colliders.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            var gameObject = obj as GameObject;
            if (gameObject == null)
            {
                obj.destroyed = true;
                ((Component)obj).gameObject.components.Remove((Component)obj);
                colliders.Remove(obj as Collider2D);
                return;
            }
            if (!gameObject.destroyed)
            {
                gameObject.transform.Move(null);
                roots.Remove(gameObject.transform);
                foreach (var g in Tree(gameObject))
                {
                    g.destroyed = true;
                }
                colliders.RemoveAll(c => c.gameObject.destroyed);
            }
        }
    }
}
