// Stand-in for the Unity engine (headless): Component, Behaviour and MonoBehaviour (life cycle, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] static GameObject constructing;
        GameObject _gameObject;

        // The owner is known while the constructor runs, so stand-in constructors may use gameObject.
        public Component() { _gameObject = constructing; }

        internal static Component Create(GameObject go, Type type)
        {
            var prev = constructing;
            constructing = go;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { constructing = prev; }
            c._gameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            return c;
        }

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        /// <summary>
        /// Any tag string simply compares equal or unequal here, while Unity reports an error when
        /// the tag is not defined in the project.
        /// </summary>
        public bool CompareTag(string tag) => _gameObject.tag == tag;

        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver) =>
            _gameObject.SendMessage(methodName, value, options);

        // Called on each component of a fresh clone after its serialized fields were copied.
        internal virtual void OnCloned(Component original) { }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; EnabledChanged(); }
        }
        public bool isActiveAndEnabled => _enabled && !destroyed && gameObject.activeInHierarchy;
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, notified, started;   // notified: OnEnable sent and no OnDisable since
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        internal override void EnabledChanged()
        {
            if (!_enabled) Disable();
            else if (awoken && EngineHost.suppress == 0 && gameObject.activeInHierarchy) Wake();
        }

        internal void Wake()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; Messages.Send(this, "Awake"); }
            if (_enabled && !notified && !destroyed && gameObject.activeInHierarchy)
            {
                notified = true;
                Messages.Send(this, "OnEnable");
                if (!started) EngineHost.pendingStarts.Add(this);
            }
        }

        internal void Disable()
        {
            if (!notified) return;
            notified = false;
            Messages.Send(this, "OnDisable");
        }

        internal void RunStart()
        {
            if (started || destroyed || !notified) return;
            started = true;
            Messages.Send(this, "Start");
        }

        internal void Kill()
        {
            if (destroyed) return;
            StopAllCoroutines();
            Disable();
            if (awoken) Messages.Send(this, "OnDestroy");
            StopAllCoroutines();
            destroyed = true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in routines.ToArray()) if (c.routine == routine) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (var c in routines.ToArray()) c.Stop();
        }
    }
}
