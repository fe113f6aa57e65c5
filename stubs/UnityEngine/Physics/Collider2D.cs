// Stand-in for the Unity engine (headless): 2D colliders and collision data.
using System;

namespace UnityEngine
{
    // World shape: transform.position (x, y) + offset; no scale or rotation. Boxes are axis-aligned.
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center
        {
            get { var p = transform.position; return new Vector2(p.x + offset.x, p.y + offset.y); }
        }

        // The point of the shape nearest to p (p itself when inside).
        internal abstract Vector2 ClosestPoint(Vector2 p);

        internal float DistanceTo(Vector2 p) => (p - ClosestPoint(p)).magnitude;

        internal bool Live => this && enabled && gameObject.activeInHierarchy;

        internal bool Overlaps(Collider2D o)
        {
            if (this is CircleCollider2D c) return o.DistanceTo(Center) <= c.radius;
            if (o is CircleCollider2D oc) return DistanceTo(o.Center) <= oc.radius;
            var a = (BoxCollider2D)this; var b = (BoxCollider2D)o;
            Vector2 ca = Center, cb = o.Center;
            return Math.Abs(ca.x - cb.x) <= (a.size.x + b.size.x) / 2 && Math.Abs(ca.y - cb.y) <= (a.size.y + b.size.y) / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 c = Center, d = p - c;
            float m = d.magnitude;
            return m <= radius ? p : c + d * (radius / m);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 c = Center;
            float hx = Math.Abs(size.x) / 2, hy = Math.Abs(size.y) / 2;
            return new Vector2(Math.Clamp(p.x, c.x - hx, c.x + hx), Math.Clamp(p.y, c.y - hy, c.y + hy));
        }
    }

    // Sent to one object of a pair: collider/gameObject/transform are the OTHER object's, otherCollider its own.
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }
}
