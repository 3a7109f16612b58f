// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour: only the members the game's scripts call, with Unity's rules for activation,
// messages, prefabs, Instantiate and Destroy. Not the engine; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            Engine.CopyFields(map);
            if (!Engine.building)
            {
                Engine.Activate(copy);
            }
            return (T)map[original];
        }

        public static void Destroy(Object o)
        {
            if (o)
            {
                // Destroying a component queues its whole GameObject here, unlike Unity, which
                // removes only that component.
                Engine.destroyQueue.Add(o is Component c ? c.gameObject : (GameObject)o);
            }
        }

        public static void DontDestroyOnLoad(Object o)
        {
            (o is Component c ? c.gameObject : (GameObject)o).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool kept;
        bool active = true;

        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inScene
        {
            get { return !destroyed && !transform.root.gameObject.isPrefab; }
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            if (!value && activeInHierarchy && inScene)
            {
                Engine.Disable(this);
            }
            active = value;
            if (value && activeInHierarchy && inScene && !Engine.building)
            {
                Engine.Activate(this);
            }
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            if (transform != null && activeInHierarchy && inScene && !Engine.building)
            {
                Engine.Wake(c);
            }
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(c, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.inScene && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.inScene && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            if (gameObject.activeInHierarchy)
            {
                found.AddRange(gameObject.components.OfType<T>());
                foreach (Transform child in transform)
                {
                    found.AddRange(child.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position only adds up the parents' local positions; localScale and rotation
            // are ignored here, unlike Unity, which applies both.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>
        /// Always (0, 0, 1) here; in Unity it follows the transform's rotation.
        /// </summary>
        public Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                bool wasActive = gameObject.activeInHierarchy;
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = world;
                if (wasActive && !gameObject.activeInHierarchy && gameObject.inScene)
                {
                    Engine.Disable(gameObject);
                }
            }
        }

        internal Transform root { get { return _parent == null ? this : _parent.root; } }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }

        public Transform FindChild(string name)
        {
            // Only direct children match, by exact name, so a path with slashes matches nothing
            // here, unlike Unity, which follows it down the hierarchy.
            return children.FirstOrDefault(c => c.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        internal readonly List<Engine.Timer> timers = new List<Engine.Timer>();
        internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            timers.Add(new Engine.Timer { method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            foreach (var t in timers.Where(t => t.method == methodName))
            {
                t.cancelled = true;
            }
            timers.RemoveAll(t => t.cancelled);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { body = routine };
            routines.Add(r);
            Engine.Resume(this, r);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
