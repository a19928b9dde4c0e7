// Stand-in for the Unity player loop, not part of Unity's API: the start registers its scenes
// here and lets game time run. Frames of 0.02 s: FixedUpdate for every 0.02 s of scaled time,
// then Update, then the coroutines whose wait is over, then the end of the frame, where destroyed
// objects go, a requested scene is loaded and new scripts get their Start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const double frame = 0.02;
        /// <summary>
        /// The code that builds each scene, by the name that SceneManager.LoadScene takes.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        /// <summary>
        /// The objects of the open scene, in the order they were made.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static string sceneToLoad;
        internal static float deltaTime;
        static double time, fixedTime, realtime;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public bool realtime;
            public double until;
        }

        /// <summary>
        /// Ends the current frame, then runs frames for that many seconds of unscaled time.
        /// </summary>
        public static void Run(float seconds)
        {
            EndFrame();
            for (int n = (int)Math.Ceiling(seconds / frame - 0.001); n > 0; n--)
            {
                time += frame * Time.timeScale;
                realtime += frame;
                deltaTime = (float)frame;
                while (fixedTime + frame <= time + 1e-6)
                {
                    fixedTime += frame;
                    Each("FixedUpdate");
                }
                deltaTime = (float)frame * Time.timeScale;
                Each("Update");
                foreach (var routine in routines.ToList())
                {
                    if ((routine.realtime ? realtime : time) >= routine.until - 1e-6)
                    {
                        routines.Remove(routine);
                        Resume(routine);
                    }
                }
                EndFrame();
            }
        }

        /// <summary>
        /// Takes a prefab and its children out of the scene: they get no Start or Update, and
        /// Instantiate copies them into it.
        /// </summary>
        public static void Prefab(GameObject prefab)
        {
            objects.RemoveAll(o => Within(o, prefab));
        }

        static bool Within(GameObject o, GameObject root)
        {
            return ReferenceEquals(o, root) || (o.transform.parent != null && Within(o.transform.parent.gameObject, root));
        }

        static void EndFrame()
        {
            foreach (var o in objects.Where(o => doomed.Any(d => Within(o, d))).ToList())
            {
                o.destroyed = true;
                objects.Remove(o);
            }
            doomed.Clear();
            if (sceneToLoad != null)
            {
                objects.ForEach(o => o.destroyed = true);
                objects.Clear();
                started.Clear();
                scene = sceneToLoad;
                sceneToLoad = null;
                scenes[scene]();
            }
            routines.RemoveAll(r => !r.owner);
            Each(null);
        }

        /// <summary>
        /// Calls the method on the enabled scripts of active objects, after Start for those that
        /// have not started.
        /// </summary>
        static void Each(string method)
        {
            foreach (var o in objects.ToList())
            {
                foreach (var script in o.GetComponents<MonoBehaviour>())
                {
                    if (o.activeInHierarchy && script.enabled && script)
                    {
                        if (started.Add(script))
                        {
                            Call(script, "Start");
                        }
                        if (method != null)
                        {
                            Call(script, method);
                        }
                    }
                }
            }
        }

        internal static void Call(MonoBehaviour script, string name, params object[] args)
        {
            var key = (script.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(script, args);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Resume(new Routine { owner = owner, steps = steps });
        }

        static void Resume(Routine routine)
        {
            if (routine.steps.MoveNext())
            {
                var wait = routine.steps.Current;
                routine.realtime = wait is WaitForSecondsRealtime;
                routine.until = routine.realtime
                    ? realtime + ((WaitForSecondsRealtime)wait).seconds
                    : time + ((wait as WaitForSeconds)?.seconds ?? 0);
                routines.Add(routine);
            }
        }

        internal static void Destroy(GameObject o)
        {
            doomed.Add(o);
        }

        /// <summary>
        /// Copies the object, its children and their scripts with their fields; references within
        /// the copied objects point to the copies.
        /// </summary>
        internal static GameObject Copy(GameObject original, Vector3 position)
        {
            var copies = new Dictionary<object, object>();
            var root = Clone(original, null, copies);
            root.transform.position = position;
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value != null && copies.TryGetValue(value, out var copy) ? copy : value);
                    }
                }
            }
            return root;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> copies)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.transform.position = original.transform.position;
            clone.transform.parent = parent;
            copies[original] = clone;
            copies[original.transform] = clone.transform;
            foreach (var part in original.components.Where(p => !(p is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(part.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                copies[part] = copy;
            }
            foreach (var child in original.transform.children.ToList())
            {
                Clone(child.gameObject, clone.transform, copies);
            }
            return clone;
        }
    }
}
