// Stand-in for the Unity engine (headless): animator without clips (states by name, parameters, hooks).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // A state or trigger name is a state. Entering it runs the OnStateEnter of the behaviours hooked to it
    // (while the current state still reads as the previous one, as during a transition), then makes it
    // current and sends the animation events hooked to it once their time in the state has passed.
    public class Animator : Behaviour
    {
        readonly List<(string state, StateMachineBehaviour behaviour)> behaviours = new List<(string, StateMachineBehaviour)>();
        readonly List<(string state, float time, string method)> events = new List<(string, float, string)>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] string state = "";
        [NonSerialized] float stateTime;
        [NonSerialized] List<(string state, float time, string method)> pending = new List<(string, float, string)>();
        [NonSerialized] int version;

        public void Play(string stateName) => Enter(stateName);
        public void SetTrigger(string name) => Enter(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (var h in behaviours) if (h.behaviour is T t) return t;
            return null;
        }

        internal void AddStateBehaviour(string name, StateMachineBehaviour b) => behaviours.Add((name, b));
        internal void AddAnimationEvent(string name, float time, string method) => events.Add((name, time, method));

        // Clones carry the hooks, each behaviour a new instance of its type with the original's fields.
        internal override void OnCloned(Component original)
        {
            var o = (Animator)original;
            events.AddRange(o.events);
            foreach (var (name, b) in o.behaviours)
            {
                var type = b.GetType();
                var copy = (StateMachineBehaviour)Activator.CreateInstance(type, true);
                for (var t = type; t != typeof(StateMachineBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, f.GetValue(b));
                behaviours.Add((name, copy));
            }
        }

        void Enter(string name)
        {
            int v = ++version;
            var info = new AnimatorStateInfo(name);
            foreach (var h in behaviours.Where(h => h.state == name).ToList())
            {
                h.behaviour.OnStateEnter(this, info, 0);
                if (v != version) return;      // the behaviour entered another state
            }
            state = name;
            stateTime = 0f;
            pending = events.Where(e => e.state == name).OrderBy(e => e.time).ToList();
            if (pending.Count > 0) AnimatorWorld.live.Add(this);
            FireDue();
        }

        internal void Tick(float dt)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            stateTime += dt;
            FireDue();
        }

        internal bool HasPending => pending.Count > 0;

        void FireDue()
        {
            int v = version;
            while (pending.Count > 0 && pending[0].time <= stateTime)
            {
                var e = pending[0];
                pending.RemoveAt(0);
                gameObject.SendMessage(e.method, null, SendMessageOptions.DontRequireReceiver);
                if (v != version || !this) return;
            }
        }
    }

    // Advances the state time of animators with events still due (scaled time) and sends the due events.
    internal static class AnimatorWorld
    {
        internal static readonly HashSet<Animator> live = new HashSet<Animator>(ReferenceEqualityComparer.Instance);

        internal static void Update(float dt)
        {
            foreach (var a in live.ToList())
            {
                if (!a || !a.HasPending) { live.Remove(a); continue; }
                a.Tick(dt);
            }
        }

        internal static void Reset() => live.Clear();
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        public bool IsName(string name) => this.name == name;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
