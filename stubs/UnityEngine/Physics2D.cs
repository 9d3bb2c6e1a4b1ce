// Stand-in for the Unity engine: 2D physics. Queries (ray, box, circle and capsule casts, box
// overlap), the fixed-step simulation of Rigidbody2D (gravity, forces, stopping at solid
// colliders) and trigger/collision enter and exit messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public Transform transform
        {
            get
            {
                Rigidbody2D body = rigidbody;
                if (body != null)
                    return body.transform;
                return collider != null ? collider.transform : null;
            }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    // A box of half extents core with corners rounded by radius: a box (radius 0), a circle
    // (core 0) or a capsule. The sum of two such shapes is one too, so every cast is a ray test.
    internal struct Shape2D
    {
        public Vector2 center, core;
        public float radius;

        public Shape2D(Vector2 center, Vector2 core, float radius)
        {
            this.center = center;
            this.core = core;
            this.radius = radius;
        }

        public static Shape2D Capsule(Vector2 center, Vector2 size, CapsuleDirection2D direction)
        {
            float w = Math.Abs(size.x) * 0.5f, h = Math.Abs(size.y) * 0.5f;
            if (direction == CapsuleDirection2D.Vertical)
                return new Shape2D(center, new Vector2(0f, Math.Max(h - w, 0f)), w);
            return new Shape2D(center, new Vector2(Math.Max(w - h, 0f), 0f), h);
        }

        public float MinX { get { return center.x - core.x - radius; } }
        public float MaxX { get { return center.x + core.x + radius; } }
        public float MinY { get { return center.y - core.y - radius; } }
        public float MaxY { get { return center.y + core.y + radius; } }

        public bool Overlaps(Shape2D other, float tolerance)
        {
            float dx = Math.Max(Math.Abs(other.center.x - center.x) - core.x - other.core.x, 0f);
            float dy = Math.Max(Math.Abs(other.center.y - center.y) - core.y - other.core.y, 0f);
            float r = radius + other.radius + tolerance;
            return dx * dx + dy * dy <= r * r;
        }

        public Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 q = new Vector2(Mathf.Clamp(p.x, center.x - core.x, center.x + core.x), Mathf.Clamp(p.y, center.y - core.y, center.y + core.y));
            Vector2 d = p - q;
            float m = d.magnitude;
            return m <= radius ? p : q + d * (radius / m);
        }

        // The first distance along dir (a unit vector) at which a point from origin enters this
        // shape; 0 when it starts inside.
        public bool Ray(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = -dir;
            if (Overlaps(new Shape2D(origin, Vector2.zero, 0f), 0f))
                return true;
            if (dir.x == 0f && dir.y == 0f)
                return false;
            distance = float.PositiveInfinity;
            if (radius == 0f)
                RayBox(origin, dir, core, ref distance, ref normal);
            else
            {
                RayBox(origin, dir, new Vector2(core.x + radius, core.y), ref distance, ref normal);
                RayBox(origin, dir, new Vector2(core.x, core.y + radius), ref distance, ref normal);
                for (int i = 0; i < 4; i++)
                    RayCircle(origin, dir, center + new Vector2(i % 2 == 0 ? -core.x : core.x, i < 2 ? -core.y : core.y), ref distance, ref normal);
            }
            return distance <= maxDistance;
        }

        void RayBox(Vector2 origin, Vector2 dir, Vector2 half, ref float best, ref Vector2 normal)
        {
            if (half.x <= 0f || half.y <= 0f)
                return;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            Vector2 enterNormal = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x - center.x : origin.y - center.y;
                float d = axis == 0 ? dir.x : dir.y;
                float h = axis == 0 ? half.x : half.y;
                if (d == 0f)
                {
                    if (o < -h || o > h)
                        return;
                    continue;
                }
                float t0 = (-h - o) / d, t1 = (h - o) / d;
                if (t0 > t1)
                {
                    float swap = t0;
                    t0 = t1;
                    t1 = swap;
                }
                if (t0 > enter)
                {
                    enter = t0;
                    float side = d > 0f ? -1f : 1f;
                    enterNormal = axis == 0 ? new Vector2(side, 0f) : new Vector2(0f, side);
                }
                exit = Math.Min(exit, t1);
            }
            if (enter >= 0f && enter <= exit && enter < best)
            {
                best = enter;
                normal = enterNormal;
            }
        }

        void RayCircle(Vector2 origin, Vector2 dir, Vector2 c, ref float best, ref Vector2 normal)
        {
            Vector2 m = origin - c;
            float b = m.x * dir.x + m.y * dir.y;
            float disc = b * b - (m.x * m.x + m.y * m.y - radius * radius);
            if (disc < 0f)
                return;
            float t = -b - (float)Math.Sqrt(disc);
            if (t >= 0f && t < best)
            {
                best = t;
                normal = (origin + dir * t - c) / radius;
            }
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        // Colliders this close count as touching, like Unity's default contact offset.
        const float ContactTolerance = 0.01f;
        const float Epsilon = 0.001f;

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        sealed class Entry
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Shape2D shape;
        }

        sealed class Contact
        {
            public Collider2D a, b;
            public bool trigger;
            public int step;
        }

        static readonly Dictionary<(Collider2D, Collider2D), Contact> contacts = new Dictionary<(Collider2D, Collider2D), Contact>();
        static int stepCount;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, Vector2.zero, 0f, direction, distance, layerMask));
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Vector2.zero, 0f, direction, distance, layerMask).ToArray();
        }

        /// <summary>
        /// The angle is ignored here and in CapsuleCast and OverlapBox, so these shapes stay
        /// axis-aligned; Unity rotates the queried shape by it.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, Half(size), 0f, direction, distance, layerMask));
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Half(size), 0f, direction, distance, layerMask).ToArray();
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, Vector2.zero, Math.Abs(radius), direction, distance, layerMask));
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Vector2.zero, Math.Abs(radius), direction, distance, layerMask).ToArray();
        }

        public static RaycastHit2D CapsuleCast(Vector2 origin, Vector2 size, CapsuleDirection2D capsuleDirection, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Shape2D s = Shape2D.Capsule(origin, size, capsuleDirection);
            return First(Cast(origin, s.core, s.radius, direction, distance, layerMask));
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Shape2D box = new Shape2D(point, Half(size), 0f);
            foreach (Entry e in Live(layerMask, null))
                if (box.Overlaps(e.shape, 0f))
                    return e.collider;
            return null;
        }

        static Vector2 Half(Vector2 size)
        {
            return new Vector2(Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f);
        }

        static RaycastHit2D First(List<RaycastHit2D> hits)
        {
            return hits.Count > 0 ? hits[0] : default(RaycastHit2D);
        }

        // Sweeps a rounded box (core, radius) from origin; hits are sorted nearest first.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 core, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            float max = dir.x == 0f && dir.y == 0f ? 0f : Math.Max(distance, 0f);
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Entry e in Live(layerMask, null))
            {
                Shape2D sum = new Shape2D(e.shape.center, e.shape.core + core, e.shape.radius + radius);
                if (!sum.Ray(origin, dir, max, out float t, out Vector2 normal))
                    continue;
                Vector2 moved = origin + dir * t;
                Vector2 point = core == Vector2.zero && radius == 0f ? moved : e.shape.ClosestPoint(moved);
                hits.Add(new RaycastHit2D { collider = e.collider, point = point, normal = normal, distance = t });
            }
            StableSort(hits);
            return hits;
        }

        static void StableSort(List<RaycastHit2D> hits)
        {
            for (int i = 1; i < hits.Count; i++)
            {
                RaycastHit2D h = hits[i];
                int j = i - 1;
                for (; j >= 0 && hits[j].distance > h.distance; j--)
                    hits[j + 1] = hits[j];
                hits[j + 1] = h;
            }
        }

        // Enabled colliders on active objects in the mask; a body that is not simulated takes
        // its colliders out of the world. Also lists the moving bodies when asked.
        static List<Entry> Live(int layerMask, List<Rigidbody2D> bodies)
        {
            List<Entry> list = new List<Entry>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c.destroyed)
                        continue;
                    if (c is Rigidbody2D rb && bodies != null && rb.simulated && rb.bodyType != RigidbodyType2D.Static)
                        bodies.Add(rb);
                    if (!(c is Collider2D collider) || !collider.enabled)
                        continue;
                    Rigidbody2D body = collider.attachedRigidbody;
                    if (body != null && !body.simulated)
                        continue;
                    list.Add(new Entry { collider = collider, body = body, shape = collider.Shape() });
                }
            }
            return list;
        }

        internal static bool Touching(Collider2D collider, int layerMask)
        {
            foreach (Contact c in contacts.Values)
            {
                Collider2D other = c.a == collider ? c.b : c.b == collider ? c.a : null;
                if (other != null && other.enabled && other.gameObject.activeInHierarchy && (layerMask & (1 << other.gameObject.layer)) != 0)
                    return true;
            }
            return false;
        }

        // One fixed step: bodies move, then contacts are updated and their messages sent.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            List<Entry> entries = Live(AllLayers, bodies);
            Dictionary<Rigidbody2D, List<Entry>> owned = new Dictionary<Rigidbody2D, List<Entry>>();
            List<Entry> solids = new List<Entry>();
            foreach (Entry e in entries)
            {
                if (!e.collider.isTrigger)
                    solids.Add(e);
                if (e.body == null)
                    continue;
                if (!owned.TryGetValue(e.body, out List<Entry> list))
                    owned[e.body] = list = new List<Entry>();
                list.Add(e);
            }
            foreach (Rigidbody2D body in bodies)
            {
                owned.TryGetValue(body, out List<Entry> own);
                Move(body, dt, own ?? new List<Entry>(), solids);
            }
            foreach (Entry e in entries)
                if (e.body != null)
                    e.shape = e.collider.Shape();
            UpdateContacts(entries);
        }

        /// <summary>
        /// A dynamic body stops at the first solid in its way and loses its velocity on that axis,
        /// with no bounce or friction. Another dynamic body blocks it like a wall and is never
        /// pushed, whereas Unity exchanges impulses between bodies and applies physics materials.
        /// </summary>
        static void Move(Rigidbody2D body, float dt, List<Entry> own, List<Entry> solids)
        {
            bool dynamic = body.bodyType == RigidbodyType2D.Dynamic;
            Vector2 v = body.velocity;
            if (dynamic)
                v += gravity * (body.gravityScale * dt) + body.force * (dt / body.Mass);
            body.force = Vector2.zero;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                v.x = 0f;
            if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                v.y = 0f;
            if ((body.constraints & RigidbodyConstraints2D.FreezeRotation) != 0)
                body.angularVelocity = 0f;
            Transform t = body.transform;
            if (body.angularVelocity != 0f)
                t.rotation = Quaternion.Euler(0f, 0f, body.angularVelocity * dt) * t.rotation;
            Vector2 delta = v * dt;
            if (dynamic && (delta.x != 0f || delta.y != 0f))
            {
                solids = Near(own, solids, delta);
                float dx = Limit(body, own, solids, delta.x, true);
                if (dx != delta.x)
                    v.x = 0f;
                Shift(own, new Vector2(dx, 0f));
                float dy = Limit(body, own, solids, delta.y, false);
                if (dy != delta.y)
                    v.y = 0f;
                Shift(own, new Vector2(0f, dy));
                delta = new Vector2(dx, dy);
            }
            else
                Shift(own, delta);
            body.velocity = v;
            if (delta.x == 0f && delta.y == 0f)
                return;
            Vector3 p = t.position;
            t.position = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
        }

        // The solid colliders within the box swept by the body's shapes.
        static List<Entry> Near(List<Entry> own, List<Entry> solids, Vector2 delta)
        {
            List<Entry> near = new List<Entry>();
            if (own.Count == 0)
                return near;
            float x0 = float.PositiveInfinity, y0 = float.PositiveInfinity, x1 = float.NegativeInfinity, y1 = float.NegativeInfinity;
            foreach (Entry e in own)
            {
                x0 = Math.Min(x0, e.shape.MinX);
                y0 = Math.Min(y0, e.shape.MinY);
                x1 = Math.Max(x1, e.shape.MaxX);
                y1 = Math.Max(y1, e.shape.MaxY);
            }
            x0 += Math.Min(delta.x, 0f) - Epsilon;
            x1 += Math.Max(delta.x, 0f) + Epsilon;
            y0 += Math.Min(delta.y, 0f) - Epsilon;
            y1 += Math.Max(delta.y, 0f) + Epsilon;
            foreach (Entry o in solids)
                if (o.shape.MinX <= x1 && o.shape.MaxX >= x0 && o.shape.MinY <= y1 && o.shape.MaxY >= y0)
                    near.Add(o);
            return near;
        }

        static void Shift(List<Entry> own, Vector2 delta)
        {
            foreach (Entry e in own)
                e.shape.center += delta;
        }

        // How far the body's solid shapes can move along one axis before touching another solid
        // collider; colliders it already overlaps and those of its own hierarchy do not hold it.
        static float Limit(Rigidbody2D body, List<Entry> own, List<Entry> solids, float d, bool xAxis)
        {
            if (d == 0f)
                return 0f;
            foreach (Entry s in own)
            {
                if (s.collider.isTrigger)
                    continue;
                foreach (Entry o in solids)
                {
                    Shape2D a = s.shape, b = o.shape;
                    bool across = xAxis
                        ? b.MinY < a.MaxY - Epsilon && b.MaxY > a.MinY + Epsilon
                        : b.MinX < a.MaxX - Epsilon && b.MaxX > a.MinX + Epsilon;
                    if (!across)
                        continue;
                    float aMin = xAxis ? a.MinX : a.MinY, aMax = xAxis ? a.MaxX : a.MaxY;
                    float bMin = xAxis ? b.MinX : b.MinY, bMax = xAxis ? b.MaxX : b.MaxY;
                    float limit;
                    if (d > 0f && bMin >= aMax - Epsilon && bMin - aMax < d)
                        limit = bMin - aMax;
                    else if (d < 0f && bMax <= aMin + Epsilon && bMax - aMin > d)
                        limit = bMax - aMin;
                    else
                        continue;
                    if (ReferenceEquals(o.body, body) || Related(o.collider.transform, body.transform))
                        continue;
                    d = limit;
                }
            }
            return d;
        }

        static bool Related(Transform a, Transform b)
        {
            return a.IsChildOf(b) || b.IsChildOf(a);
        }

        static void UpdateContacts(List<Entry> entries)
        {
            int step = ++stepCount;
            entries.Sort((x, y) => x.shape.MinX.CompareTo(y.shape.MinX));
            List<Contact> entered = new List<Contact>();
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                float reach = a.shape.MaxX + ContactTolerance;
                for (int j = i + 1; j < entries.Count && entries[j].shape.MinX <= reach; j++)
                {
                    Entry b = entries[j];
                    // A non-trigger pair of a Kinematic body and a static or Kinematic collider
                    // still counts as a collision here and gets collision messages; by default in
                    // Unity a Kinematic body only makes contacts with Dynamic bodies.
                    if (a.body == b.body || !Moves(a.body) && !Moves(b.body))
                        continue;
                    if (!a.shape.Overlaps(b.shape, ContactTolerance))
                        continue;
                    bool order = a.collider.GetInstanceID() < b.collider.GetInstanceID();
                    Collider2D first = order ? a.collider : b.collider, second = order ? b.collider : a.collider;
                    if (contacts.TryGetValue((first, second), out Contact contact))
                        contact.step = step;
                    else
                    {
                        contact = new Contact { a = first, b = second, trigger = first.isTrigger || second.isTrigger, step = step };
                        contacts[(first, second)] = contact;
                        entered.Add(contact);
                    }
                }
            }
            // Only enter and exit messages are sent; Unity also sends OnCollisionStay2D and
            // OnTriggerStay2D on each step a contact lasts.
            List<Contact> exited = new List<Contact>();
            foreach (Contact c in contacts.Values)
                if (c.step != step)
                    exited.Add(c);
            foreach (Contact c in exited)
                contacts.Remove((c.a, c.b));
            foreach (Contact c in exited)
                Notify(c, c.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
            foreach (Contact c in entered)
                Notify(c, c.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
        }

        static bool Moves(Rigidbody2D body)
        {
            return body != null && body.bodyType != RigidbodyType2D.Static;
        }

        static void Notify(Contact c, string message)
        {
            Notify(c.a, c.b, message, c.trigger);
            Notify(c.b, c.a, message, c.trigger);
        }

        // Unity sends a contact message to the collider's object and to its body's object.
        static void Notify(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (self == null || !self.gameObject.activeInHierarchy)
                return;
            object arg = trigger ? other : (object)new Collision2D(self, other);
            Send(self.gameObject, message, arg);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                Send(body.gameObject, message, arg);
        }

        static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy)
                    Host.Message(c, message, arg);
        }
    }
}
