// Stand-in for the Unity engine (headless): rigidbodies (mass 1, no gravity, no solver).
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [NonSerialized] internal Vector3 pendingForce;
        [NonSerialized] Vector3 _velocity;
        public Vector3 velocity { get => _velocity; set => _velocity = value; }

        // Force mode: velocity += force * fixed step, applied at the next physics step.
        public void AddForce(Vector3 force) { pendingForce += force; }
    }

    public class Rigidbody2D : Component
    {
        [NonSerialized] internal Vector2 pendingForce;
        [NonSerialized] Vector2 _velocity;
        public Vector2 velocity { get => _velocity; set => _velocity = value; }

        public void AddForce(Vector2 force) { pendingForce += force; }
    }
}
