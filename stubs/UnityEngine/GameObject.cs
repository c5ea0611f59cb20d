// Stand-in for the Unity engine: GameObject, Component, Transform and MonoBehaviour with the
// engine's life cycle (Awake and OnEnable on first activation, OnDisable, OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { go = this });
        }

        /// <summary>Every object here carries a RectTransform, so UI and scene objects are alike.</summary>
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy) Deactivate();
            else if (!was && activeInHierarchy) Activate();
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            Serialization.FillEmpty(c);
            if (c is MonoBehaviour mb)
            {
                PlayerLoop.behaviours.Add(mb);
                if (activeInHierarchy) mb.Wake();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>This object and the children under it; with liveOnly, only those active themselves.</summary>
        internal IEnumerable<GameObject> Tree(bool liveOnly = false)
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                if (!liveOnly || child.gameObject.active)
                    foreach (GameObject go in child.gameObject.Tree(liveOnly)) yield return go;
        }

        /// <summary>Awake (first time only) and OnEnable for every active object of the tree.</summary>
        internal void Activate()
        {
            foreach (GameObject go in Tree(true).ToArray())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.activeInHierarchy) mb.Wake();
        }

        void Deactivate()
        {
            foreach (GameObject go in Tree(true).ToArray())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    mb.Sleep();
        }

        internal void DestroyTree()
        {
            if (activeInHierarchy) Deactivate();
            foreach (GameObject go in Tree().ToArray())
            {
                foreach (Component c in go.components.ToArray()) c.Dispose();
                go.destroyed = true;
            }
            transform.SetParent(null);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Sleep();
            c.Dispose();
            components.Remove(c);
        }

        /// <summary>Copies the tree without running any life cycle; references are remapped afterwards.</summary>
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<Component>();
            GameObject root = CopyObjects(source, map, pairs);
            foreach (Component from in pairs)
            {
                Serialization.CopyFields(from, map[from], map);
                Serialization.FillEmpty(map[from]);
            }
            return root;
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            pairs.Add(source.transform);
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) PlayerLoop.behaviours.Add(mb);
                map[c] = copy;
                pairs.Add(c);
            }
            foreach (Transform child in source.transform.children)
                CopyObjects(child.gameObject, map, pairs).transform.SetParent(go.transform);
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        /// <summary>Calls the method, public or not, on every behaviour of this object and its children.</summary>
        public void BroadcastMessage(string methodName)
        {
            foreach (GameObject g in go.Tree().ToArray()) g.components[0].SendMessage(methodName);
        }

        /// <summary>Calls the method, public or not, on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no behaviour declares is skipped without a word, while Unity by
            // default logs an error for a message that has no receiver.
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                mb.Call(methodName, value);
        }

        internal virtual void Dispose()
        {
            destroyed = true;
        }
    }

    public class Transform : Component
    {
        [SerializeField] internal Vector3 _position;
        [SerializeField] internal Quaternion _rotation = Quaternion.identity;
        [SerializeField] internal Vector3 _localScale = Vector3.one;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>No parent space here: position and rotation are kept as they are set.</summary>
        public Vector3 position { get => _position; set => _position = value; }
        public Quaternion rotation { get => _rotation; set => _rotation = value; }
        public Quaternion localRotation { get => _rotation; set => _rotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Transform parent { get => _parent; set => SetParent(value); }

        public void SetParent(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }

        public void Rotate(Vector3 eulers)
        {
            // Adding Euler angles matches Unity's self-space Rotate, which multiplies the rotation
            // by Quaternion.Euler(eulers), only in simple cases such as a start from identity.
            _rotation = Quaternion.Euler(_rotation.eulerAngles + eulers);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        [SerializeField] bool _enabled = true;
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool running => !destroyed && awoken && _enabled && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(routine, this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (_enabled && gameObject.activeInHierarchy) Call("OnEnable");
        }

        internal void Sleep()
        {
            PlayerLoop.StopCoroutines(this);
            if (awoken && _enabled) Call("OnDisable");
        }

        internal override void Dispose()
        {
            if (destroyed) return;
            if (awoken) Call("OnDestroy");
            base.Dispose();
        }

        /// <summary>Finds the method by name as the engine does: public or not, base classes included.</summary>
        internal object Call(string name, object arg = null)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // The behaviour's own exception reaches the caller with its stack trace kept,
                // while Unity logs an exception thrown in a message and goes on with the other
                // behaviours.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
