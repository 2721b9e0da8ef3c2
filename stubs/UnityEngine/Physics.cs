// Stand-in for the Unity engine's physics: a Rigidbody moved by its velocity and axis-aligned box colliders, with no collision response.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        // Mass 1: the force times the physics step is added to the velocity.
        public void AddForce(Vector3 force)
        {
            velocity += force * Time.deltaTime;
        }

        // Pushes the body away from the point, falling off to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float falloff = Math.Max(0f, 1f - away.magnitude / explosionRadius);
            AddForce(away.normalized * explosionForce * falloff);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 Center
        {
            get { return transform.position; }
        }

        internal virtual Vector3 HalfSize
        {
            get { return Vector3.zero; }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 d = Center - other.Center, h = HalfSize + other.HalfSize;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Vector3 Center
        {
            get { return transform.position + center; }
        }

        internal override Vector3 HalfSize
        {
            get { return size * 0.5f; }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }
        public ContactPoint[] contacts { get; private set; }

        internal Collision(GameObject other, Vector3 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = point } };
        }
    }
}
