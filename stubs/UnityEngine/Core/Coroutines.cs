// Stand-in for the Unity engine (headless): coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running routine. It waits for: the next frame (yield null or anything unknown), scaled time
    // (WaitForSeconds), the frame's end (WaitForEndOfFrame), another routine (a Coroutine or a nested
    // IEnumerator) or an AsyncOperation.
    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { Frame, Seconds, EndOfFrame, Routine, Operation }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        Wait wait;
        int frame;                 // resume no earlier than this frame
        double until;
        Coroutine child;
        AsyncOperation operation;
        readonly List<Coroutine> waiters = new List<Coroutine>();

        Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            owner.routines.Add(c);
            EngineHost.coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
        }

        void Resume()
        {
            if (done) return;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (done) return;
            if (!more) { Finish(); return; }
            frame = Time.frameCount + 1;
            switch (routine.Current)
            {
                case WaitForSeconds w: wait = Wait.Seconds; until = Time.timeD + w.seconds; break;
                case WaitForEndOfFrame _: wait = Wait.EndOfFrame; break;
                case Coroutine c: WaitFor(c); break;
                case IEnumerator e: WaitFor(Start(owner, e)); break;
                case AsyncOperation op: wait = Wait.Operation; operation = op; break;
                default: wait = Wait.Frame; break;
            }
        }

        void WaitFor(Coroutine c)
        {
            if (c == null || c.done) { wait = Wait.Frame; return; }
            wait = Wait.Routine;
            child = c;
            c.waiters.Add(this);
        }

        // A routine that ends resumes the routines waiting on it at once.
        void Finish()
        {
            Stop();
            foreach (var w in waiters.ToArray())
                if (!w.done && w.wait == Wait.Routine && w.child == this) { w.child = null; w.Resume(); }
            waiters.Clear();
        }

        bool Ready()
        {
            if (done) return false;
            if (owner.destroyed) { Stop(); return false; }
            if (Time.frameCount < frame) return false;
            switch (wait)
            {
                case Wait.Frame: return true;
                case Wait.Seconds: return Time.timeD + 1e-6 >= until;
                case Wait.Operation: return operation.isDone;
                default: return false;
            }
        }

        // The pass after Update (endOfFrame false) or after LateUpdate (true).
        internal static void RunAll(bool endOfFrame)
        {
            foreach (var c in EngineHost.coroutines.ToArray())
            {
                if (endOfFrame ? (!c.done && c.wait == Wait.EndOfFrame && !c.owner.destroyed) : c.Ready()) c.Resume();
            }
            if (endOfFrame) EngineHost.coroutines.RemoveAll(c => c.done);
        }
    }
}
