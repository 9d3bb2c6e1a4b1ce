// Stand-in for the Unity engine: 2D colliders (box, circle, capsule) as axis-aligned shapes with
// offset and size/radius, their attached body and contacts, and Collision2D.
using System;

namespace UnityEngine
{
    public enum CapsuleDirection2D
    {
        Vertical,
        Horizontal
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The body a collider belongs to: on its own object or the nearest parent.
        public Rigidbody2D attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody2D>(); }
        }

        public Bounds bounds
        {
            get
            {
                Shape2D s = Shape();
                Vector2 half = s.core + new Vector2(s.radius, s.radius);
                return new Bounds(new Vector3(s.center.x, s.center.y, transform.position.z), new Vector3(half.x * 2f, half.y * 2f, 0f));
            }
        }

        public bool IsTouchingLayers(int layerMask = Physics2D.AllLayers)
        {
            return Physics2D.Touching(this, layerMask);
        }

        // Half extents of the core box and the rounding radius, in world units for this scale.
        internal abstract void Extents(Vector2 scale, out Vector2 core, out float radius);

        // World shape: the offset follows position, rotation and scale; the shape stays
        // axis-aligned (a rotated core box becomes its bounding box).
        internal Shape2D Shape()
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector2 core;
            float radius;
            Extents(new Vector2(Math.Abs(scale.x), Math.Abs(scale.y)), out core, out radius);
            Quaternion rotation = t.rotation;
            if (rotation.x != 0f || rotation.y != 0f || rotation.z != 0f)
            {
                Vector3 ax = rotation * new Vector3(1f, 0f, 0f);
                Vector3 ay = rotation * new Vector3(0f, 1f, 0f);
                core = new Vector2(Math.Abs(ax.x) * core.x + Math.Abs(ay.x) * core.y, Math.Abs(ax.y) * core.x + Math.Abs(ay.y) * core.y);
            }
            return new Shape2D(t.TransformPoint(offset), core, radius);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override void Extents(Vector2 scale, out Vector2 core, out float radius)
        {
            core = new Vector2(Math.Abs(size.x) * scale.x * 0.5f, Math.Abs(size.y) * scale.y * 0.5f);
            radius = 0f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override void Extents(Vector2 scale, out Vector2 core, out float radius)
        {
            core = Vector2.zero;
            radius = Math.Abs(this.radius) * Math.Max(scale.x, scale.y);
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction;

        internal override void Extents(Vector2 scale, out Vector2 core, out float radius)
        {
            Shape2D s = Shape2D.Capsule(Vector2.zero, new Vector2(Math.Abs(size.x) * scale.x, Math.Abs(size.y) * scale.y), direction);
            core = s.core;
            radius = s.radius;
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D self, Collider2D other)
        {
            otherCollider = self;
            collider = other;
            rigidbody = other.attachedRigidbody;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Rigidbody2D rigidbody { get; }

        public Transform transform
        {
            get { return rigidbody != null ? rigidbody.transform : collider.transform; }
        }

        public GameObject gameObject
        {
            get { return transform.gameObject; }
        }
    }
}
