// Stand-in for the Unity engine (headless): message methods found by name by reflection, and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        // Methods of that name, most derived class first.
        static MethodInfo[] All(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
            return cache[(type, name)] = list.ToArray();
        }

        // The message with no parameters (or, given an argument, one parameter taking it).
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            foreach (var m in All(type, name)) if (m.GetParameters().Length == parameters) return m;
            return null;
        }

        // SendMessage: a one-parameter method accepting the value, or a parameterless one.
        internal static MethodInfo FindAny(Type type, string name, object value)
        {
            foreach (var m in All(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) return m;
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
            }
            return null;
        }

        internal static void Send(MonoBehaviour target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m != null) Invoke(target, m, args.Length == 0 ? null : args);
        }

        // Exceptions are logged and the frame goes on, as in the engine. An IEnumerator result runs as a coroutine.
        internal static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            if (result is IEnumerator routine && !target.destroyed && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
        }
    }

    public static class Time
    {
        internal static double timeD;
        internal static float frameDelta, scale = 1f, fixedDelta = 0.02f;
        internal static int frames;
        internal static bool inFixedStep;

        internal static void Reset() { timeD = 0; frameDelta = 0f; scale = 1f; fixedDelta = 0.02f; frames = 0; inFixedStep = false; }

        // Inside FixedUpdate and the physics step, deltaTime is the fixed step.
        public static float deltaTime => inFixedStep ? fixedDelta : frameDelta;
        public static float time => (float)timeD;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static float fixedDeltaTime { get => fixedDelta; set => fixedDelta = value; }
        public static int frameCount => frames;
    }
}
