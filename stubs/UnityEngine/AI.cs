// Stand-in for Unity's navigation (UnityEngine.AI): the NavMesh queries, agents, obstacles and paths.
// No navigation mesh is baked from assets here: the walkable surface is the upward-facing tops of the enabled
// colliders on active objects in the scene, as the physics queries see them. Paths are straight lines over that
// surface; agents keep what the game sets (destination, path, speed, avoidance) and move only when the game
// moves them, as no steering is simulated.
using System;

namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position;
        public Vector3 normal;
        public float distance;
        public int mask;
        public bool hit;
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
    }

    public class NavMeshPath
    {
        internal Vector3[] m_corners = new Vector3[0];
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;

        public Vector3[] corners { get { return (Vector3[])m_corners.Clone(); } }

        public int GetCornersNonAlloc(Vector3[] results)
        {
            int count = Math.Min(results.Length, m_corners.Length);
            Array.Copy(m_corners, results, count);
            return count;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Every surface here is of the built-in Walkable area (index 0).
        private const int WalkableMask = 1;

        // How far above or below a point the surface may lie for a walk over it to go on.
        private const float StepHeight = 0.5f;

        // The built-in areas; a project's own areas are not known here.
        public static int GetAreaFromName(string areaName)
        {
            return Array.IndexOf(new[] { "Walkable", "Not Walkable", "Jump" }, areaName);
        }

        // The walkable top (facing up within 45 degrees) straight above or below the point, nearest to it and
        // within the given height.
        private static bool Surface(Vector3 point, float height, out Vector3 position)
        {
            position = point;
            float best = float.MaxValue;
            foreach (RaycastHit hit in Physics.Cast(point + Vector3.up * height, 0f, Vector3.down, 2f * height, Physics.DefaultRaycastLayers))
            {
                float offset = Mathf.Abs(hit.point.y - point.y);
                if (hit.normal.y >= 0.7f && offset < best) { best = offset; position = hit.point; }
            }
            return best <= height;
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = float.PositiveInfinity };
            if ((areaMask & WalkableMask) == 0 || !Surface(sourcePosition, maxDistance, out Vector3 position)) { return false; }
            hit = new NavMeshHit { position = position, normal = Vector3.up, distance = Vector3.Distance(sourcePosition, position), mask = WalkableMask, hit = true };
            return true;
        }

        // Walks the surface in short steps from the source towards the target: true when the surface ends (or
        // the source is not on it) before the target is reached, with the hit at the last point on the surface.
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, mask = WalkableMask, hit = true };
            if ((areaMask & WalkableMask) == 0 || !Surface(sourcePosition, StepHeight, out Vector3 last)) { hit.mask = 0; return true; }
            int steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(sourcePosition, targetPosition) / 0.25f));
            for (int i = 1; i <= steps; i++)
            {
                if (!Surface(Vector3.Lerp(sourcePosition, targetPosition, (float)i / steps), StepHeight, out Vector3 next))
                {
                    hit.position = last;
                    hit.distance = Vector3.Distance(sourcePosition, last);
                    hit.normal = (sourcePosition - targetPosition).normalized;
                    return true;
                }
                last = next;
            }
            hit.position = last;
            hit.distance = Vector3.Distance(sourcePosition, last);
            hit.hit = false;
            return false;
        }

        // A straight path: complete when the surface carries it to the target, partial up to where it ends.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_corners = new Vector3[0];
            path.status = NavMeshPathStatus.PathInvalid;
            if (!SamplePosition(sourcePosition, out NavMeshHit start, StepHeight, areaMask)) { return false; }
            bool blocked = Raycast(start.position, targetPosition, out NavMeshHit end, areaMask);
            path.m_corners = new[] { start.position, end.position };
            path.status = blocked ? NavMeshPathStatus.PathPartial : NavMeshPathStatus.PathComplete;
            return true;
        }

        // No mesh is held: the surface is found where it is asked for.
        public static NavMeshTriangulation CalculateTriangulation()
        {
            return new NavMeshTriangulation { vertices = new Vector3[0], indices = new int[0] };
        }
    }

    public class NavMeshAgent : Behaviour
    {
        // The destination and path belong to the agent of this id: a copy made by Instantiate has none, as in Unity.
        private int m_owner;
        private Vector3 m_destination;
        private NavMeshPath m_path;
        public float speed = 3.5f;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        public bool isStopped;
        public bool updateRotation = true;
        public int avoidancePriority = 50;
        public int areaMask = NavMesh.AllAreas;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        private bool Owned { get { return m_owner == GetInstanceID(); } }
        private NavMeshPath CurrentPath { get { return Owned && m_path != null ? m_path : new NavMeshPath(); } }

        public Vector3 destination { get { return Owned ? m_destination : transform.position; } set { SetDestination(value); } }
        public bool hasPath { get { return CurrentPath.status != NavMeshPathStatus.PathInvalid; } }

        public NavMeshPath path
        {
            get { NavMeshPath copy = new NavMeshPath { status = CurrentPath.status }; copy.m_corners = CurrentPath.m_corners; return copy; }
            set { SetPath(value); }
        }

        // The corner the agent is heading for: the first one of its path ahead of it.
        public Vector3 steeringTarget
        {
            get
            {
                Vector3[] corners = CurrentPath.m_corners;
                return corners.Length > 0 ? corners[Math.Min(1, corners.Length - 1)] : transform.position;
            }
        }

        // The destination is kept; the agent has a path when one is found to it.
        public bool SetDestination(Vector3 target)
        {
            NavMeshPath found = new NavMeshPath();
            bool ok = CalculatePath(target, found);
            m_owner = GetInstanceID();
            m_destination = target;
            m_path = found;
            return ok;
        }

        public bool SetPath(NavMeshPath path)
        {
            Vector3[] corners = path.m_corners;
            bool ok = path.status != NavMeshPathStatus.PathInvalid && corners.Length > 0;
            m_owner = GetInstanceID();
            m_path = new NavMeshPath { status = ok ? path.status : NavMeshPathStatus.PathInvalid, m_corners = ok ? corners : new Vector3[0] };
            if (ok) { m_destination = corners[corners.Length - 1]; }
            return ok;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path);
        }

        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            return NavMesh.Raycast(transform.position, targetPosition, out hit, areaMask);
        }

        // Moves the agent by the offset at once; its path now starts where it stands.
        public void Move(Vector3 offset)
        {
            transform.position += offset;
            if (hasPath) { SetDestination(m_destination); }
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
