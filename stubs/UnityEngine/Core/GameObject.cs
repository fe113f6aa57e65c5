// Stand-in for the Unity engine (headless): game objects (components, activation, tags, messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool prefabRoot;
        bool _active = true;

        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when a tag that is
        /// not defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            bool rect = components != null && components.Contains(typeof(RectTransform));
            Init(name, rect ? typeof(RectTransform) : typeof(Transform));
            if (components != null)
                foreach (var t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, Type transformType, bool raw) { Init(name, transformType); }

        void Init(string name, Type transformType)
        {
            this.name = name;
            _transform = (Transform)Component.Create(this, transformType);
            EngineHost.objects.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _active;
        // A prefab (EngineHost.MakePrefab) and everything under it is never active in hierarchy.
        public bool activeInHierarchy
        {
            get
            {
                for (var t = _transform; !ReferenceEquals(t, null); t = t._parent)
                {
                    var go = t.gameObject;
                    if (!go._active || go.prefabRoot) return false;
                }
                return !destroyed;
            }
        }
        internal bool IsPrefab
        {
            get { for (var t = _transform; !ReferenceEquals(t, null); t = t._parent) if (t.gameObject.prefabRoot) return true; return false; }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            bool now = activeInHierarchy;
            if (was && !now) Deactivate(this);
            else if (!was && now && EngineHost.suppress == 0) Activate(this);
        }

        // Wakes every component of the (now active) hierarchy: Awake once, then OnEnable if enabled.
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy) mb.Wake();
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject._active && go.activeInHierarchy) Activate(child.gameObject);
        }

        // OnDisable to the enabled components of the hierarchy; their coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.Disable(); }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject._active) Deactivate(child.gameObject);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (type == typeof(RectTransform))
            {
                if (!(_transform is RectTransform)) ReplaceTransform();
                return _transform;
            }
            var c = Component.Create(this, type);
            if (c is MonoBehaviour mb && EngineHost.suppress == 0 && activeInHierarchy) mb.Wake();
            return c;
        }

        void ReplaceTransform()
        {
            var old = _transform;
            components.Remove(old);
            var rt = (RectTransform)Component.Create(this, typeof(RectTransform));
            components.Remove(rt);
            components.Insert(0, rt);
            rt.CopyLocal(old);
            rt._parent = old._parent;
            if (!ReferenceEquals(rt._parent, null)) rt._parent.children[rt._parent.children.IndexOf(old)] = rt;
            foreach (var ch in old.children) { ch._parent = rt; rt.children.Add(ch); }
            old.destroyed = true;
            _transform = rt;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var ch in go.transform.children) Collect(ch.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = _transform; !ReferenceEquals(t, null); t = t._parent)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null && t.gameObject.activeInHierarchy) return (T)(object)c;
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.objects.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();

        // Calls the named method (any visibility, most derived first) on every live MonoBehaviour of the object,
        // disabled ones too.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var m = Messages.FindAny(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                Messages.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
