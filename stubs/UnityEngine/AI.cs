// Stand-in for Unity's navigation (UnityEngine.AI): the NavMesh queries, agents, obstacles and paths.
// No navigation mesh is baked here, so the walkable surface is open space with no obstacles: a sample finds the
// point itself, a path is the straight line, a ray reaches its end. Agents keep what the game sets (destination,
// path, speed, avoidance) and move only when the game moves them; no steering is simulated.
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

        internal void Straight(Vector3 from, Vector3 to)
        {
            m_corners = new[] { from, to };
            status = NavMeshPathStatus.PathComplete;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // The built-in areas; a project's own areas are not known here.
        public static int GetAreaFromName(string areaName)
        {
            return Array.IndexOf(new[] { "Walkable", "Not Walkable", "Jump" }, areaName);
        }

        // The mask of the area the open surface belongs to: Walkable.
        internal const int WalkableMask = 1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            bool found = (areaMask & WalkableMask) != 0;
            hit = found ? new NavMeshHit { position = sourcePosition, normal = Vector3.up, mask = WalkableMask, hit = true } : new NavMeshHit { distance = float.PositiveInfinity };
            return found;
        }

        // True when the ray is stopped before its end: on open space it never is.
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition), mask = WalkableMask };
            if ((areaMask & WalkableMask) != 0) { return false; }
            hit.position = sourcePosition;
            hit.distance = 0f;
            hit.hit = true;
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if ((areaMask & WalkableMask) == 0) { path.m_corners = new Vector3[0]; path.status = NavMeshPathStatus.PathInvalid; return false; }
            path.Straight(sourcePosition, targetPosition);
            return true;
        }

        public static NavMeshTriangulation CalculateTriangulation()
        {
            return new NavMeshTriangulation { vertices = new Vector3[0], indices = new int[0] };
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_destination;
        private NavMeshPath m_path = new NavMeshPath();
        private bool m_hasPath;
        public float speed = 3.5f;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        public bool isStopped;
        public bool updateRotation = true;
        public int avoidancePriority = 50;
        public int areaMask = NavMesh.AllAreas;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        public Vector3 destination { get { return m_hasPath ? m_destination : transform.position; } set { SetDestination(value); } }
        public bool hasPath { get { return m_hasPath; } }

        public NavMeshPath path
        {
            get { NavMeshPath copy = new NavMeshPath { status = m_path.status }; copy.m_corners = m_path.m_corners; return copy; }
            set { SetPath(value); }
        }

        // The corner the agent is heading for: the first one of its path ahead of it.
        public Vector3 steeringTarget
        {
            get
            {
                Vector3[] corners = m_path.m_corners;
                return m_hasPath && corners.Length > 0 ? corners[Math.Min(1, corners.Length - 1)] : transform.position;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!CalculatePath(target, m_path)) { return false; }
            m_destination = target;
            m_hasPath = true;
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            Vector3[] corners = path.m_corners;
            m_hasPath = path.status != NavMeshPathStatus.PathInvalid && corners.Length > 0;
            m_path = new NavMeshPath { status = path.status, m_corners = corners };
            if (m_hasPath) { m_destination = corners[corners.Length - 1]; }
            return m_hasPath;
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
            if (m_hasPath) { m_path.Straight(transform.position, m_destination); }
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
