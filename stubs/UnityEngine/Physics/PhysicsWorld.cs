// Stand-in for the Unity engine (headless): the fixed physics step (movement, trigger and collision messages).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        // Pairs that overlapped at the last step (either order).
        static HashSet<Pair> touching = new HashSet<Pair>();

        internal static void Reset() { touching.Clear(); LayerMask.ResetNames(); }

        internal static void FixedStep(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                rb.velocity += rb.pendingForce * dt;
                rb.pendingForce = Vector3.zero;
                rb.transform.position += rb.velocity * dt;
            }
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                rb.velocity += rb.pendingForce * dt;
                rb.pendingForce = Vector2.zero;
                var v = rb.velocity;
                rb.transform.position += new Vector3(v.x * dt, v.y * dt, 0f);
            }

            var cols = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>()) if (c.Live) cols.Add(c);
            var now = new HashSet<Pair>();
            var list = new List<Pair>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Unlike Unity, where a pair with no Rigidbody2D sends no message, any two
                    // live colliders on different objects pair here.
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    var p = new Pair(a, b);
                    now.Add(p); list.Add(p);
                }
            var before = touching;
            touching = now;

            // Enter on the first step of an overlap, Stay on the following ones (not on the Enter step).
            foreach (var p in list)
            {
                bool first = !before.Contains(p);
                if (p.a.isTrigger || p.b.isTrigger)
                {
                    string msg = first ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                    if (p.a.Live && p.b.Live) p.a.gameObject.SendMessage(msg, p.b, SendMessageOptions.DontRequireReceiver);
                    if (p.a.Live && p.b.Live) p.b.gameObject.SendMessage(msg, p.a, SendMessageOptions.DontRequireReceiver);
                }
                else if (!first)
                {
                    // Unity also sends OnCollisionEnter2D on first contact, and collision and
                    // trigger Exit messages on separation; this stub sends none of these.
                    if (p.a.Live && p.b.Live) p.a.gameObject.SendMessage("OnCollisionStay2D", new Collision2D { collider = p.b, otherCollider = p.a }, SendMessageOptions.DontRequireReceiver);
                    if (p.a.Live && p.b.Live) p.b.gameObject.SendMessage("OnCollisionStay2D", new Collision2D { collider = p.a, otherCollider = p.b }, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        struct Pair : System.IEquatable<Pair>
        {
            public readonly Collider2D a, b;
            public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }
}
