// Stand-in for the Unity engine (headless): the base object (null semantics, Instantiate, Destroy, Find), ScriptableObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Instantiate(original): at the original's world pose, no parent.
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, false, default, default);
        // Instantiate(original, parent): the original's local values under parent (instantiateInWorldSpace false).
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Cloner.Clone(original, parent, instantiateInWorldSpace, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, null, true, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Clone(original, parent, true, true, position, rotation);

        // Takes effect at the end of the frame (or `t` seconds of scaled time later).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineHost.pendingDestroys.Add((obj, Time.timeD + t));
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Live objects of the running scene whose GameObject is active in hierarchy (disabled components included).
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var go in EngineHost.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T g) { result.Add(g); continue; }
                foreach (var c in go.components)
                    if (c is T t && !c.destroyed) result.Add(t);
            }
            return result.ToArray();
        }

        // Destroys at once: OnDisable (if enabled), OnDestroy (if awoken), for the whole hierarchy of a GameObject.
        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) GameObject.Deactivate(go);
                DestroyTree(go);
                var parent = go.transform._parent;
                if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
                go.transform._parent = null;
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the Transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) mb.Kill();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.Kill();
                c.destroyed = true;
            }
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub's CreateInstance only runs the constructor, which may be non-public; Unity's
        /// ScriptableObject.CreateInstance also calls the new instance's Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
