// Stand-in for the Unity engine: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour,
// with the lifecycle that Unity runs (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool IsDestroyed => destroyed;

        static bool Dead(Object o) => o is null || o.IsDestroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject with its children and components; references inside the original lead inside the copy.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object inside))
                            f.SetValue(c, inside);
            copy.transform.SetParent(parent);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.active = source.active;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, and the clone shares any list or other
                // object it refers to with the original; Unity copies a component through its
                // serialized data, so a serialized list gets its own copy.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.Cloned();
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => Host.doomed.Add(obj);

        /// <summary>Destroys the object at once, children included.</summary>
        public static void DestroyImmediate(GameObject go)
        {
            if (go.destroyed) return;
            GameObject[] tree = go.Subtree().ToArray();
            foreach (GameObject g in tree) g.destroyed = true;
            GameObject.Sync(go);
            foreach (MonoBehaviour mb in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.awoken))
                mb.Call("OnDestroy");
            foreach (GameObject g in tree) GameObject.all.Remove(g);
            go.transform.Attach(null);
        }

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        /// <summary>The first component of that type on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Sync(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() =>
            Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        public void SetActive(bool value)
        {
            active = value;
            Sync(this);
        }

        /// <summary>
        /// Only an exact name matches here; Unity's Find also accepts a path through the hierarchy
        /// separated by /.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        /// <summary>Calls the method of that name on every behaviour of this object, with the value when it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            // Behaviours are called here whatever the object's state; Unity sends no message to
            // inactive objects.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                if (m == null) continue;
                received = true;
                ParameterInfo[] p = m.GetParameters();
                object arg = p.Length == 0 || p[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p[0].ParameterType);
                mb.Call(m, p.Length == 0 ? null : new[] { arg });
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        internal IEnumerable<GameObject> Subtree() =>
            new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Subtree()));

        /// <summary>Brings each behaviour below this object in step with its state: Awake once when first active, then OnEnable or OnDisable.</summary>
        internal static void Sync(GameObject go)
        {
            if (Host.building) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.awoken && go.activeInHierarchy)
                {
                    mb.awoken = true;
                    mb.Call("Awake");
                }
                bool on = go.activeInHierarchy && mb.enabled;
                if (on != mb.live)
                {
                    mb.live = on;
                    mb.Call(on ? "OnEnable" : "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsDestroyed => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        /// <summary>Called on a copy made by Instantiate.</summary>
        internal virtual void Cloned() { }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public Transform root => parent is null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // World position here only adds up the parents' local positions; Unity also applies
            // each parent's rotation and scale.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            // The local position is kept, so the world position can change; Unity's SetParent
            // keeps the world position by default.
            Attach(newParent);
            GameObject.Sync(gameObject);
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>Rotation is not modelled: nothing is rendered.</summary>
        public void LookAt(Vector3 worldPosition) { }
    }

    /// <summary>Added beside the Transform here; only its size is read.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        internal override void Cloned() => awoken = live = started = false;

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { target = this, method = methodName, due = Host.time + time });

        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.target == this && i.method == methodName);

        /// <summary>Runs the routine to its first yield now, then once a frame (after an AsyncOperation is done).</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (Host.Step(routine)) Host.routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
        }

        public static void print(object message) => Debug.Log(message);

        internal void Call(string methodName, params object[] args) =>
            Call(GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), args);

        // An exception in a callback is printed and the frame goes on, as in Unity.
        internal void Call(MethodInfo method, object[] args)
        {
            try
            {
                method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception in " + GetType().Name + "." + method.Name + ": " + e.InnerException);
            }
        }
    }
}
