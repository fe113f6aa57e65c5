// Stand-in for the Unity engine (headless): Instantiate's copy of a hierarchy and its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Each component of the clone is a fresh instance (field initializers run), then its serialized fields
    // are copied: public or [SerializeField] ones of the game's classes; every field of the engine stand-in's
    // own components (so their state travels), except readonly and [NonSerialized] ones. Values: primitives,
    // enums, strings, structs, engine objects (remapped into the clone), [Serializable] classes (deep copy),
    // arrays and Lists of those. Dictionaries, queues, delegates and the like keep the fresh instance's value.
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can also instantiate other Objects such as ScriptableObjects, but this stub
            // throws for them.
            if (srcRoot == null) throw new ArgumentException("Only GameObjects and components can be instantiated.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject clone;
            EngineHost.suppress++;
            try
            {
                clone = CloneTree(srcRoot, map, pairs);
                clone.name = srcRoot.name + "(Clone)";
                foreach (var (from, to) in pairs) CopyFields(from, to, map, 0);
                foreach (var (from, to) in pairs) to.OnCloned(from);
                var t = clone.transform;
                if (parent != null) t.SetParent(parent, false);
                // With a parent in world-space mode only position and rotation are reset, so the
                // copied local scale is kept, while Unity also adjusts the scale to keep the
                // original's world scale.
                if (hasPose) { t.position = pos; t.rotation = rot; }
                else if (parent == null || worldSpace) { t.position = srcRoot.transform.position; t.rotation = srcRoot.transform.rotation; }
            }
            finally { EngineHost.suppress--; }
            if (EngineHost.suppress == 0 && clone.activeInHierarchy) GameObject.Activate(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, src.transform.GetType(), true) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = Component.Create(go, c.GetType());
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map, pairs);
                cc.transform._parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || !Serializable(f.FieldType)) continue;
                    if (t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (typeof(Object).IsAssignableFrom(t) || t.IsValueType) return true;
            var elem = Element(t);
            if (elem != null) return Element(elem) == null && Serializable(elem);
            return t.IsClass && !t.IsAbstract && t.Namespace?.StartsWith("System") != true && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static Type Element(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : typeof(object);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when Element(v.GetType()) != null:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) copy.Add(Copy(e, map, depth));
                    return copy;
            }
            var type = v.GetType();
            if (type.IsValueType) return v;
            if (depth >= 10) return null;
            object inst;
            try { inst = Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { inst = RuntimeHelpers.GetUninitializedObject(type); }
            CopyFields(v, inst, map, depth + 1);
            return inst;
        }
    }
}
