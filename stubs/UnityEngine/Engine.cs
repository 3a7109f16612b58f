// Stand-in for the Unity player loop, not part of Unity's API: the host registers and loads scenes
// and runs frames; this calls the scripts' messages the way Unity does (Awake, OnEnable, Start,
// Update, Invoke timers, coroutines, OnDisable, OnDestroy) and copies prefabs for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static bool building;
        internal static int frameCount;
        internal static string pendingLoad;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Timer
        {
            public string method;
            public float due, rate;
            public bool cancelled;
        }

        internal class Routine
        {
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        public static string LoadedScene { get; private set; }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Keeps a GameObject built for a scene out of it, as a prefab to Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        /// <summary>Everything in the scene that is shown: in it and active.</summary>
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return objects.Where(o => o.inScene && o.activeInHierarchy).ToList(); }
        }

        /// <summary>Destroys every object, kept ones too, and sets time back: a new player.</summary>
        public static void Clear()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            destroyQueue.Clear();
            pendingLoad = null;
            LoadedScene = null;
            Time.time = 0;
            Time.timeScale = 1;
            Input.Release();
            Input.up = false;
        }

        public static void LoadScene(string name)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
            {
                DestroyNow(go);
            }
            building = true;
            scenes[name]();
            building = false;
            LoadedScene = name;
            foreach (var go in objects.ToList())
            {
                if (go.inScene && go.activeInHierarchy)
                {
                    foreach (var c in go.components.ToList())
                    {
                        Wake(c);
                    }
                }
            }
        }

        public static void Frame()
        {
            // Each frame adds exactly FrameTime times timeScale to Time.time, where Unity uses the
            // measured time since the last frame.
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            var live = Behaviours().Where(Alive).ToList();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                if (Alive(b))
                {
                    Send(b, "Start");
                }
            }
            foreach (var b in live)
            {
                if (Alive(b))
                {
                    Send(b, "Update");
                }
            }
            foreach (var b in Behaviours())
            {
                foreach (var t in b.timers.ToList())
                {
                    if (t.cancelled || t.due > Time.time || b.destroyed)
                    {
                        continue;
                    }
                    if (t.rate > 0)
                    {
                        t.due += t.rate;
                    }
                    else
                    {
                        b.timers.Remove(t);
                    }
                    Send(b, t.method);
                }
            }
            foreach (var b in Behaviours())
            {
                foreach (var r in b.routines.ToList())
                {
                    if (r.frame < frameCount && r.resumeAt <= Time.time && b.routines.Contains(r))
                    {
                        Resume(b, r);
                    }
                }
            }
            while (destroyQueue.Count > 0)
            {
                var go = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(go);
            }
            Input.up = false;
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadScene(name);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                Frame();
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.inScene).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Alive(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
        }

        internal static void Resume(MonoBehaviour b, Routine r)
        {
            if (!r.body.MoveNext())
            {
                b.routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            // Any yielded value other than WaitForSeconds, such as WaitForEndOfFrame or a nested
            // coroutine, resumes on the next frame here; Unity waits for the end of the frame or
            // for the nested coroutine to finish.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b))
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        /// <summary>Awake and OnEnable down the hierarchy of an object that has just become active.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go.components.ToList())
            {
                Wake(c);
            }
            foreach (var child in go.transform.children.ToList())
            {
                Activate(child.gameObject);
            }
        }

        /// <summary>OnDisable down the hierarchy of an object about to become inactive.</summary>
        internal static void Disable(GameObject go)
        {
            if (!go.activeSelf)
            {
                return;
            }
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                b.routines.Clear();
                if (b.onEnabled)
                {
                    b.onEnabled = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList())
            {
                Disable(child.gameObject);
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.inScene && go.activeInHierarchy)
            {
                Disable(go);
            }
            Tear(go);
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
        }

        static void Tear(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken && !go.isPrefab)
                {
                    Send(b, "OnDestroy");
                }
                b.timers.Clear();
            }
            foreach (var child in go.transform.children.ToList())
            {
                Tear(child.gameObject);
            }
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
        }

        internal static void Send(MonoBehaviour b, string name, object value = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object[] args = method.GetParameters().Length == 0 ? null
                    : new[] { value == null ? null : Convert.ChangeType(value, method.GetParameters()[0].ParameterType) };
                method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.SetActive(source.activeSelf);
            if (parent != null)
            {
                go.transform.parent = parent;
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                Copy(child.gameObject, go.transform, map);
            }
            return go;
        }

        /// <summary>
        /// Copies what Unity serializes (public and [SerializeField] fields of scripts, all of an
        /// engine component's state), pointing references into the copied hierarchy at the copy.
        /// </summary>
        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                if (pair.Key is Behaviour source)
                {
                    ((Behaviour)pair.Value).enabled = source.enabled;
                }
                for (var t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    bool engine = t.Assembly == typeof(Engine).Assembly;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        {
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                        }
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy))
            {
                return copy;
            }
            if (value is Material m)
            {
                return m.Clone();
            }
            // Only arrays of Objects are remapped; a List of Objects stays the source's own list
            // with the source's items, where Unity's Instantiate copies such a list and points its
            // references into the copy.
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var mapped = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    mapped.SetValue(Remap(a.GetValue(i), map), i);
                }
                return mapped;
            }
            return value;
        }
    }
}
