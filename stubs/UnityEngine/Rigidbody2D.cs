// Stand-in for the Unity engine: the 2D rigid body (velocity, gravity scale, mass, forces,
// constraints, body type); Physics2D.Step moves it every fixed step.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public RigidbodyConstraints2D constraints;
        public RigidbodyType2D bodyType;
        public bool simulated = true;

        // Force-mode forces added since the last fixed step; Physics2D.Step applies and clears them.
        internal Vector2 force;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 position
        {
            get { return transform.position; }
        }

        internal float Mass
        {
            get { return Math.Max(mass, 0.0001f); }
        }

        // Forces act over one fixed step, as Unity applies them at the next simulation step.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
                return;
            if (mode == ForceMode2D.Force)
                this.force += force;
            else
                velocity += force / Mass;
        }

        // The inertia is that of a solid box the size of the body's first collider.
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
                return;
            float inertia = Mass;
            Collider2D collider = GetComponent<Collider2D>();
            if (collider != null)
            {
                Vector3 size = collider.bounds.size;
                float boxInertia = Mass * (size.x * size.x + size.y * size.y) / 12f;
                if (boxInertia > 0f)
                    inertia = boxInertia;
            }
            float scale = mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f;
            angularVelocity += torque * scale / inertia * Mathf.Rad2Deg;
        }
    }
}
