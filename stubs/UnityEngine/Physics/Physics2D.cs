// Stand-in for the Unity engine (headless): 2D physics queries, hits and layer masks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -1)
        {
            int n = 0;
            foreach (var c in Colliders(layerMask))
            {
                if (n >= results.Length) break;
                if (c.DistanceTo(point) <= radius) results[n++] = c;
            }
            return n;
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask = -1)
            => Cast(origin, radius, direction, distance, layerMask).ToArray();

        // The nearest hit; for a cast along z (no x/y direction) the collider nearest in z under the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
            => Cast(origin, 0f, direction, distance, layerMask).FirstOrDefault();

        // Hits sorted by distance, then by the collider transform's z.
        static IEnumerable<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            bool along = direction.x != 0f || direction.y != 0f;
            Vector2 dir = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                // Sphere tracing: step by the free distance until the shape is touched or the cast ends.
                float t = 0f;
                for (int i = 0; i < 200; i++)
                {
                    Vector2 p = origin + dir * t;
                    float free = c.DistanceTo(p) - radius;
                    if (free <= 1e-4f)
                    {
                        hits.Add(new RaycastHit2D { collider = c, distance = t, point = radius > 0f ? c.ClosestPoint(p) : p });
                        break;
                    }
                    if (!along) break;
                    t += free;
                    if (t > distance) break;
                }
            }
            return hits.OrderBy(h => h.distance).ThenBy(h => h.collider.transform.position.z);
        }

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        public int value;

        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        // A new name gets the next free index (from 8) the first time it is used.
        public static int NameToLayer(string name)
        {
            if (!layers.TryGetValue(name, out int i))
            {
                i = Math.Max(7, layers.Values.Max()) + 1;
                if (i > 31) return -1;
                layers[name] = i;
            }
            return i;
        }

        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (var n in names) { int i = NameToLayer(n); if (i >= 0) m |= 1 << i; }
            return m;
        }

        internal static void ResetNames()
        {
            layers.Clear();
            layers["Default"] = 0;
        }
    }
}
