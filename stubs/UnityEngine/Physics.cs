// Stand-in for Unity's physics: colliders, rigidbodies, collisions, cloth, joints, the Physics queries and the
// trigger messages. Nothing is simulated (no forces move a body, no collision message is sent); the queries answer
// from the shapes of the enabled colliders on active objects in the scene, and each fixed step sends the trigger
// messages of the triggers that overlap another collider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The queries walk the matching colliders and ask each shape subclass for its own answer
    /// through CastAgainst, which gives a distance and a normal along a unit direction, and
    /// ClosestPointWorld, which OverlapSphere and the trigger overlap test use; the base Collider
    /// answers as a single point that no ray hits. Cast gathers the hits and sorts them, and
    /// Raycast and SphereCast keep the nearest. SendTriggers keeps the touching pairs in s_touching
    /// from one fixed step to the next, which is how it tells Enter, Stay and Exit apart.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        private bool m_enabled = true;
        private PhysicMaterial m_material;
        private bool m_ownsMaterial;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public Bounds bounds { get { return WorldBounds(); } }

        // As in Unity, reading the material gives this collider a copy of its own ("(Instance)").
        public PhysicMaterial material
        {
            get
            {
                if (!m_ownsMaterial)
                {
                    string source = m_material != null ? m_material.name : string.Empty;
                    m_material = new PhysicMaterial { name = source + " (Instance)" };
                    m_ownsMaterial = true;
                }
                return m_material;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!CastAgainst(ray.origin, ray.direction.normalized, 0f, out float distance, out Vector3 normal) || distance > maxDistance) { return false; }
            hitInfo = new RaycastHit { collider = this, distance = distance, point = ray.origin + ray.direction.normalized * distance, normal = normal };
            return true;
        }

        // A ray from origin along a unit direction, swept with a radius: distance to the first contact. As in
        // Unity, a shape that the ray (or swept sphere) starts inside is not hit.
        internal virtual bool CastAgainst(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal virtual Vector3 ClosestPointWorld(Vector3 position) { return transform.position; }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        internal float ScaleFactor()
        {
            Vector3 s = transform.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        // Ray against a sphere: the distance at which it enters, or false (also when it starts inside).
        internal static bool RaySphere(Vector3 origin, Vector3 direction, Vector3 centre, float radius, out float distance, out Vector3 normal)
        {
            Vector3 offset = origin - centre;
            float b = Vector3.Dot(offset, direction);
            float c = Vector3.Dot(offset, offset) - radius * radius;
            float disc = b * b - c;
            distance = 0f;
            normal = Vector3.zero;
            if (c <= 0f || b > 0f || disc < 0f) { return false; }
            distance = -b - Mathf.Sqrt(disc);
            normal = (origin + direction * distance - centre).normalized;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        private float WorldRadius { get { return radius * ScaleFactor(); } }

        internal override bool CastAgainst(Vector3 origin, Vector3 direction, float castRadius, out float distance, out Vector3 normal)
        {
            return RaySphere(origin, direction, transform.TransformPoint(center), WorldRadius + castRadius, out distance, out normal);
        }

        internal override Vector3 ClosestPointWorld(Vector3 position)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 offset = position - c;
            return offset.magnitude <= WorldRadius ? position : c + offset.normalized * WorldRadius;
        }

        internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * WorldRadius)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Slab test in the box's own space, the box grown by the cast radius.
        internal override bool CastAgainst(Vector3 origin, Vector3 direction, float castRadius, out float distance, out Vector3 normal)
        {
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 d = transform.InverseTransformDirection(direction);
            Vector3 scale = transform.lossyScale;
            float near = 0f, far = float.MaxValue;
            int axis = -1;
            distance = 0f;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float half = size[i] * 0.5f + (scale[i] != 0f ? castRadius / Mathf.Abs(scale[i]) : 0f);
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < -half || o[i] > half) { return false; }
                    continue;
                }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > near) { near = t1; axis = i; }
                far = Mathf.Min(far, t2);
                if (near > far) { return false; }
            }
            if (axis < 0) { return false; }
            Vector3 localHit = o + d * near + center;
            distance = Vector3.Distance(origin, transform.TransformPoint(localHit));
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            normal = transform.TransformDirection(n).normalized;
            return true;
        }

        internal override Vector3 ClosestPointWorld(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position) - center;
            Vector3 half = size * 0.5f;
            local = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
            return transform.TransformPoint(local + center);
        }

        internal override Bounds WorldBounds()
        {
            Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return b;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        // The capsule's axis as a world segment and its world radius.
        private void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 axis = Vector3.zero;
            axis[direction] = Mathf.Max(0f, height * 0.5f - radius);
            a = transform.TransformPoint(center - axis);
            b = transform.TransformPoint(center + axis);
            r = radius * ScaleFactor();
        }

        private static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = Vector3.Dot(ab, ab);
            return len < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        // The ray against the cylinder between the ends, then against the two end spheres; the nearest wins.
        internal override bool CastAgainst(Vector3 origin, Vector3 dir, float castRadius, out float distance, out Vector3 normal)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            r += castRadius;
            bool found = false;
            if ((origin - ClosestOnSegment(a, b, origin)).sqrMagnitude <= r * r) { distance = 0f; normal = Vector3.zero; return false; }
            distance = float.MaxValue;
            normal = Vector3.zero;
            foreach (Vector3 end in new[] { a, b })
            {
                if (RaySphere(origin, dir, end, r, out float t, out Vector3 n) && t < distance) { distance = t; normal = n; found = true; }
            }
            Vector3 axis = b - a;
            float axisLength = axis.magnitude;
            if (axisLength > 1e-6f)
            {
                axis /= axisLength;
                Vector3 o = origin - a;
                Vector3 dp = dir - axis * Vector3.Dot(dir, axis);
                Vector3 op = o - axis * Vector3.Dot(o, axis);
                float qa = Vector3.Dot(dp, dp), qb = Vector3.Dot(op, dp), qc = Vector3.Dot(op, op) - r * r;
                float disc = qb * qb - qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float t = (-qb - Mathf.Sqrt(disc)) / qa;
                    float along = Vector3.Dot(o + dir * t, axis);
                    if (t >= 0f && along >= 0f && along <= axisLength && t < distance)
                    {
                        distance = t;
                        Vector3 p = origin + dir * t;
                        normal = (p - ClosestOnSegment(a, b, p)).normalized;
                        found = true;
                    }
                }
            }
            return found;
        }

        internal override Vector3 ClosestPointWorld(Vector3 position)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Vector3 c = ClosestOnSegment(a, b, position);
            Vector3 offset = position - c;
            return offset.magnitude <= r ? position : c + offset.normalized * r;
        }

        internal override Bounds WorldBounds()
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Bounds bounds = new Bounds(a, Vector3.one * (2f * r));
            bounds.Encapsulate(new Bounds(b, Vector3.one * (2f * r)));
            return bounds;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        // The ray against each triangle of the mesh in world space; a swept radius is not taken into account.
        internal override bool CastAgainst(Vector3 origin, Vector3 direction, float castRadius, out float distance, out Vector3 normal)
        {
            distance = float.MaxValue;
            normal = Vector3.zero;
            if (sharedMesh == null) { return false; }
            Vector3[] v = sharedMesh.vertices;
            int[] tris = sharedMesh.triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 p0 = transform.TransformPoint(v[tris[i]]), p1 = transform.TransformPoint(v[tris[i + 1]]), p2 = transform.TransformPoint(v[tris[i + 2]]);
                Vector3 e1 = p1 - p0, e2 = p2 - p0;
                Vector3 p = Vector3.Cross(direction, e2);
                float det = Vector3.Dot(e1, p);
                if (Mathf.Abs(det) < 1e-10f) { continue; }
                Vector3 s = origin - p0;
                float u = Vector3.Dot(s, p) / det;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(direction, q) / det;
                float t = Vector3.Dot(e2, q) / det;
                if (u < 0f || w < 0f || u + w > 1f || t < 0f || t >= distance) { continue; }
                distance = t;
                normal = Vector3.Cross(e1, e2).normalized;
            }
            return distance < float.MaxValue;
        }

        /// <summary>
        /// Overlap tests here treat a mesh as the box around its world vertices, so OverlapSphere
        /// and trigger messages count contacts anywhere in that box, whereas Unity tests the mesh
        /// itself.
        /// </summary>
        internal override Vector3 ClosestPointWorld(Vector3 position)
        {
            return WorldBounds().ClosestPoint(position);
        }

        internal override Bounds WorldBounds()
        {
            if (sharedMesh == null || sharedMesh.vertices.Length == 0) { return new Bounds(transform.position, Vector3.zero); }
            Bounds b = new Bounds(transform.TransformPoint(sharedMesh.vertices[0]), Vector3.zero);
            foreach (Vector3 v in sharedMesh.vertices) { b.Encapsulate(transform.TransformPoint(v)); }
            return b;
        }
    }

    /// <summary>
    /// This class adds no shape, so it keeps the base answers: rays and sphere casts never hit it,
    /// and it counts as a point at its transform's position, whereas Unity's queries hit the
    /// terrain's surface.
    /// </summary>
    public class TerrainCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        internal float m_mass = 1f;
        public int solverIterations = 6;
        public RigidbodyInterpolation interpolation;

        // Forces are kept as the velocity they give; nothing moves the body, as no simulation runs.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // The velocity changes at once here, so reading it right after this call already shows
            // the force, whereas Unity applies an added force at the next physics step.
            if (!isKinematic) { velocity += VelocityChange(force, mode); }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) { angularVelocity += VelocityChange(torque, mode); }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        private Vector3 VelocityChange(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return force / m_mass;
                case ForceMode.VelocityChange: return force;
                case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
                default: return force * Time.fixedDeltaTime / m_mass;
            }
        }

        // A body that nothing moves is at rest.
        public bool IsSleeping() { return isKinematic || velocity == Vector3.zero && angularVelocity == Vector3.zero; }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Collider[] colliders = GetComponentsInChildren<Collider>();
            if (colliders.Length == 0) { return transform.position; }
            Bounds b = colliders[0].bounds;
            foreach (Collider c in colliders) { b.Encapsulate(c.bounds); }
            return b.ClosestPoint(position);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public class Collision2D { }
    public struct ContactPoint2D { }
    public struct RaycastHit2D { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public class Cloth : Component
    {
        public bool enabled = true;
        public Vector3 randomAcceleration;
        public CapsuleCollider[] capsuleColliders = new CapsuleCollider[0];
        /// <summary>
        /// This does nothing in the stub, whereas Unity's keeps the pending changes of the
        /// transform from affecting the cloth simulation.
        /// </summary>
        public void ClearTransformMotion() { }
    }

    public class ConfigurableJoint : Component { }

    public static class Physics
    {
        internal const int DefaultRaycastLayers = -5;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static float bounceThreshold = 2f;
        private static readonly HashSet<KeyValuePair<Collider, Collider>> s_ignored = new HashSet<KeyValuePair<Collider, Collider>>();

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            // The pair is only recorded, in both orders. Nothing in this stub reads s_ignored, so
            // trigger messages between the two still arrive, whereas Unity stops the two colliders
            // from colliding.
            if (ignore) { s_ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2)); s_ignored.Add(new KeyValuePair<Collider, Collider>(collider2, collider1)); }
            else { s_ignored.Remove(new KeyValuePair<Collider, Collider>(collider1, collider2)); s_ignored.Remove(new KeyValuePair<Collider, Collider>(collider2, collider1)); }
        }

        // The enabled colliders on active objects of the given layers; triggers are hit as well, as Unity does by default.
        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0) { yield return c; }
            }
        }

        internal static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders(layerMask))
            {
                if (c.CastAgainst(origin, dir, radius, out float distance, out Vector3 normal) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = c, distance = distance, normal = normal, point = origin + dir * distance - normal * radius });
                }
            }
            // Hits are sorted nearest first, whereas Unity's RaycastAll and SphereCastAll return
            // their hits in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, 0f, direction, maxDistance, layerMask), out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, maxDistance, layerMask).ToArray();
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, radius, direction, maxDistance, layerMask), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, maxDistance, layerMask).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            var found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                if ((c.ClosestPointWorld(position) - position).sqrMagnitude <= radius * radius) { found.Add(c); }
            }
            return found.ToArray();
        }

        // The pairs (a trigger and another collider) that overlapped at the last fixed step.
        private static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        // Run by the frame loop after each fixed step's FixedUpdate: a trigger and another enabled collider on active
        // objects that overlap, one of the two with a rigidbody, each get OnTriggerEnter with the other at the step they
        // meet, OnTriggerStay at the steps after and OnTriggerExit at the step they part.
        internal static void SendTriggers()
        {
            List<Collider> colliders = new List<Collider>(Colliders(-1));
            colliders.Sort((a, b) => a.GetInstanceID().CompareTo(b.GetInstanceID()));
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (bodyA == null && bodyB == null || bodyA == bodyB || !Overlap(a, b)) continue;
                    touching.Add((a, b));
                    Send(a, b, s_touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
                }
            }
            foreach ((Collider a, Collider b) in s_touching)
            {
                if (!touching.Contains((a, b)) && colliders.Contains(a) && colliders.Contains(b)) { Send(a, b, "OnTriggerExit"); }
            }
            s_touching = touching;
        }

        // The message to each collider's object (its disabled behaviours too), with the other collider; one that the
        // first receiver destroys at once gets none.
        private static void Send(Collider a, Collider b, string message)
        {
            foreach ((Collider to, Collider other) in new[] { (a, b), (b, a) })
            {
                if (to != null && other != null) { to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver); }
            }
        }

        // Two shapes overlap where the closest point of one to a point of the other, taken back and forth, meets it.
        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 point = b.bounds.center;
            for (int i = 0; i < 8; i++)
            {
                Vector3 onA = a.ClosestPointWorld(point);
                point = b.ClosestPointWorld(onA);
                if ((point - onA).sqrMagnitude < 1e-6f) { return true; }
            }
            return false;
        }

        private static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }
    }
}
