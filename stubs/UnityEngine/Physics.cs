// Stand-in for the Unity engine's physics, kept plain: every collider is a box in world space
// (a capsule is the box around it). CharacterController.Move and rigidbodies stop at solid boxes
// and send the collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 min, max;

        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }

        public Vector3 center { get { return (min + max) * 0.5f; } }

        internal Bounds Shift(float d, int axis)
        {
            var s = new Bounds(min, max);
            s.min = Add(s.min, axis, d);
            s.max = Add(s.max, axis, d);
            return s;
        }

        internal bool Overlaps(Bounds b, float eps = 1e-4f)
        {
            return min.x < b.max.x - eps && max.x > b.min.x + eps && min.y < b.max.y - eps && max.y > b.min.y + eps
                && min.z < b.max.z - eps && max.z > b.min.z + eps;
        }

        internal static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        internal static Vector3 Add(Vector3 v, int axis, float d)
        {
            if (axis == 0) v.x += d; else if (axis == 1) v.y += d; else v.z += d;
            return v;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        public abstract Bounds bounds { get; }

        internal bool Live { get { return enabled && !destroyed && gameObject.InScene && gameObject.activeInHierarchy; } }

        /// <summary>The box around a local box of this size and centre, turned and scaled with the object.</summary>
        protected Bounds Box(Vector3 localCenter, Vector3 size)
        {
            var t = transform;
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = localCenter + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var p = t.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return new Bounds(min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds { get { return Box(center, size); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float height = 2;
        public float radius = 0.5f;

        /// <summary>
        /// The capsule's box ignores the object's rotation and scale here: the centre is added to
        /// the position unturned, and radius and height are used unscaled. Unity turns and scales
        /// both.
        /// </summary>
        public override Bounds bounds { get { return Upright(transform.position + center, radius, height); } }

        internal static Bounds Upright(Vector3 c, float radius, float height)
        {
            var half = new Vector3(radius, height / 2, radius);
            return new Bounds(c - half, c + half);
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center = new Vector3(0, 1, 0);
        public float height = 2;
        public float radius = 0.5f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public override Bounds bounds { get { return CapsuleCollider.Upright(transform.position + center, radius, height); } }

        /// <summary>Moves the capsule, stopping at solid boxes; each box touched is reported to the
        /// scripts through OnControllerColliderHit.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var start = transform.position;
            var hits = new List<Collider>();
            var flags = CollisionFlags.None;
            foreach (var axis in new[] { 1, 0, 2 })
            {
                var d = Physics.Sweep(this, bounds, axis, Bounds.Get(motion, axis), hits);
                transform.position = Bounds.Add(transform.position, axis, d);
                if (Math.Abs(d - Bounds.Get(motion, axis)) > 1e-6f)
                    flags |= axis != 1 ? CollisionFlags.Sides : motion.y > 0 ? CollisionFlags.Above : CollisionFlags.Below;
            }
            // isGrounded is also set when a probe 0.01 below finds a solid box, even if this move
            // did not hit the ground; Unity reports ground only from a downward collision during
            // the last Move.
            isGrounded = (flags & CollisionFlags.Below) != 0 || motion.y <= 0 && Physics.Sweep(this, bounds, 1, -0.01f, null) > -0.01f;
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            foreach (var c in hits)
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = c.gameObject });
            Physics.UpdateTriggers(this);
            return flags;
        }
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum ForceMode { Force, Impulse, VelocityChange }

    public enum RigidbodyConstraints { FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public RigidbodyConstraints constraints;
        internal readonly HashSet<Collider> touching = new HashSet<Collider>();

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.deltaTime / mass); break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 normal;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static readonly Dictionary<Component, HashSet<Collider>> triggers = new Dictionary<Component, HashSet<Collider>>();

        private static IEnumerable<Collider> Colliders()
        {
            return Engine.SceneObjects().SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Live);
        }

        /// <summary>How far a box may move along one axis before a solid box stops it; the boxes that
        /// stop it are added to hits.</summary>
        internal static float Sweep(Component mover, Bounds box, int axis, float d, List<Collider> hits)
        {
            if (d == 0) return 0;
            var moved = box.Shift(d, axis);
            var allowed = d;
            var stops = new List<(Collider, float)>();
            foreach (var c in Colliders())
            {
                if (c.isTrigger || c.gameObject == mover.gameObject) continue;
                var b = c.bounds;
                if (!moved.Overlaps(b) || box.Overlaps(b)) continue;
                var limit = d > 0 ? Bounds.Get(b.min, axis) - Bounds.Get(box.max, axis) : Bounds.Get(b.max, axis) - Bounds.Get(box.min, axis);
                stops.Add((c, limit));
                if (d > 0 ? limit < allowed : limit > allowed) allowed = limit;
            }
            foreach (var (c, limit) in stops)
                if (Math.Abs(limit - allowed) < 1e-3f) hits?.Add(c);
            return d > 0 ? Math.Max(0, allowed) : Math.Min(0, allowed);
        }

        /// <summary>Sends OnTriggerEnter and OnTriggerExit to both sides as the mover's box comes into
        /// and leaves trigger boxes.</summary>
        internal static void UpdateTriggers(Component mover)
        {
            var self = mover as Collider ?? mover.gameObject.GetComponent<Collider>();
            if (self == null) return;
            var box = self.bounds;
            var now = new HashSet<Collider>(Colliders().Where(c => c.isTrigger && c.gameObject != mover.gameObject && box.Overlaps(c.bounds)));
            if (!triggers.TryGetValue(mover, out var before)) before = new HashSet<Collider>();
            triggers[mover] = now;
            foreach (var c in before.Where(c => !now.Contains(c) && c.Live))
            {
                mover.gameObject.SendMessage("OnTriggerExit", c);
                c.gameObject.SendMessage("OnTriggerExit", self);
            }
            foreach (var c in now.Where(c => !before.Contains(c)))
            {
                mover.gameObject.SendMessage("OnTriggerEnter", c);
                c.gameObject.SendMessage("OnTriggerEnter", self);
            }
        }

        internal static void Forget(GameObject go)
        {
            foreach (var key in triggers.Keys.Where(k => k.gameObject == go).ToList()) triggers.Remove(key);
            foreach (var set in triggers.Values) set.RemoveWhere(c => c.gameObject == go);
        }

        /// <summary>One physics step: rigidbodies fall, move, stop at solid boxes and report first contacts.</summary>
        internal static void Simulate(float dt)
        {
            if (dt <= 0) return;
            foreach (var body in Engine.SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                if (body.destroyed) continue;
                var self = body.gameObject.GetComponent<Collider>();
                body.velocity += gravity * dt;
                foreach (var axis in new[] { 1, 0, 2 })
                {
                    var want = Bounds.Get(body.velocity, axis) * dt;
                    var d = self == null ? want : Sweep(body, self.bounds, axis, want, null);
                    body.position = Bounds.Add(body.position, axis, d);
                    if (Math.Abs(d - want) > 1e-6f) body.velocity = Bounds.Add(body.velocity, axis, -Bounds.Get(body.velocity, axis));
                }
                if (self == null) continue;
                var box = self.bounds;
                var touching = new HashSet<Collider>(Colliders().Where(c => !c.isTrigger && c.gameObject != body.gameObject && Touches(box, c.bounds)));
                foreach (var c in touching.Where(c => !body.touching.Contains(c)))
                {
                    // Only first contacts are reported. No OnCollisionStay or OnCollisionExit is
                    // sent, although Unity sends both.
                    body.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = c.gameObject });
                    c.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = body.gameObject });
                }
                body.touching.Clear();
                body.touching.UnionWith(touching);
                UpdateTriggers(body);
            }
        }

        private static bool Touches(Bounds a, Bounds b)
        {
            const float skin = 0.01f;
            return a.min.x <= b.max.x + skin && a.max.x >= b.min.x - skin && a.min.y <= b.max.y + skin && a.max.y >= b.min.y - skin
                && a.min.z <= b.max.z + skin && a.max.z >= b.min.z - skin;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(new Ray(origin, direction), 0, maxDistance, out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance)
        {
            return Cast(ray, radius, maxDistance, out _);
        }

        /// <summary>The nearest solid box, grown by the radius, that the ray meets within the distance;
        /// a box that the ray starts inside is not met.</summary>
        private static bool Cast(Ray ray, float radius, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            var best = float.MaxValue;
            foreach (var c in Colliders())
            {
                // Triggers are never hit by these casts; Unity's casts hit triggers by default.
                if (c.isTrigger) continue;
                var b = c.bounds;
                // Growing the box by the radius on every axis makes its edges and corners square,
                // so a sphere cast can report hits near a box corner that a real sphere would pass
                // by.
                var grow = new Vector3(radius, radius, radius);
                float tmin = 0, tmax = maxDistance;
                int hitAxis = -1;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Bounds.Get(ray.origin, axis), dir = Bounds.Get(ray.direction, axis);
                    float lo = Bounds.Get(b.min - grow, axis), hi = Bounds.Get(b.max + grow, axis);
                    if (Math.Abs(dir) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; hitAxis = axis; }
                    tmax = Math.Min(tmax, t2);
                    miss = tmin > tmax;
                }
                if (miss || tmin >= best || hitAxis < 0) continue;
                best = tmin;
                hitInfo = new RaycastHit
                {
                    collider = c,
                    normal = Bounds.Add(Vector3.zero, hitAxis, -Math.Sign(Bounds.Get(ray.direction, hitAxis))),
                };
            }
            return hitInfo.collider != null;
        }
    }
}
