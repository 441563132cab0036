/*
 * Geometry helpers: closest-point queries for box and sphere colliders in world space, and
 * snapping a transform's height onto the navigation mesh by sampling points down a vertical ray.
 */
using UnityEngine;
using UnityEngine.AI;

public static class PhysicsUtils 
{
    #region GetClosestPoint

    /// <summary>
    /// Dispatches on the runtime collider type; any other collider type throws
    /// NotSupportedException.
    /// </summary>
    public static Vector3 GetClosestPoint(Vector3 a_worldPosition, Collider a_collider)
    {
        BoxCollider boxCollider = a_collider as BoxCollider;
        if(boxCollider != null)
            return GetClosestPoint(a_worldPosition, boxCollider);

        SphereCollider sphereCollider = a_collider as SphereCollider;
        if(sphereCollider != null)
            return GetClosestPoint(a_worldPosition, sphereCollider);

        throw new System.NotSupportedException(string.Format("Collider of type ({0}) is not supported!", a_collider.GetType().ToString()));
    }

    /// <summary>
    /// Works in the collider's local space so the transform handles rotation and scale, clamping
    /// each axis to center plus or minus half the size. Example: size (2,2,2) at center zero and
    /// local point (3,0.5,0) gives (1,0.5,0); a point inside the box comes back unchanged.
    /// </summary>
    private static Vector3 GetClosestPoint(Vector3 a_worldPosition, BoxCollider a_collider)
    {
        Vector3 size = a_collider.size * 0.5f;
        Vector3 localPosition = a_collider.transform.InverseTransformPoint(a_worldPosition);
        Vector3 localPoint = localPosition;
        localPoint = Vector3.Max(localPoint, a_collider.center - size);
        localPoint = Vector3.Min(localPoint, a_collider.center + size);

        return a_collider.transform.TransformPoint(localPoint);
    }

    /// <summary>
    /// Projects onto the surface using the radius scaled by the largest absolute axis scale. A
    /// point inside is pushed out to the surface, and a point exactly at the center returns the
    /// center because its normalized offset is zero.
    /// </summary>
    private static Vector3 GetClosestPoint(Vector3 a_worldPosition, SphereCollider a_collider)
    {
        Vector3 center = a_collider.transform.TransformPoint(a_collider.center);
        Vector3 scale = a_collider.transform.lossyScale;
        float radius = a_collider.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
        return center + (a_worldPosition - center).normalized * radius;
    }

    #endregion

    /// <summary>
    /// The ray starts 10 units above and runs 20 down. With radius 2 the sampler makes
    /// round(20/4)=5 samples at +8, +4, 0, -4 and -8 relative to the transform, and the first hit
    /// wins, so the highest mesh point is taken. Only y changes, and nothing moves on a miss.
    /// </summary>
    public static void ClampTransformYToNavMesh(Transform a_transform)
    {
        const float rayDistance = 20.0f;

        Vector3 navHitPoint = Vector3.zero;

        Vector3 castOffset = new Vector3(0.0f, rayDistance / 2.0f, 0.0f);
        Ray ray = new Ray(a_transform.position + castOffset, Vector3.down);
        if(NavMeshRaycast(ray, rayDistance, 2.0f, out navHitPoint))
        {
            a_transform.position = new Vector3(a_transform.position.x, navHitPoint.y, a_transform.position.z);
        }
    }

    // Must be used when the slope of the nav mesh is greater than 79ish degrees - SLOW
    private static bool NavMeshRaycast(Ray ray, float distance, float radius, out Vector3 hitPoint)
    {
        // Determine the amount of loops we need to do in order to form a grid
        int loops = Mathf.RoundToInt(distance / (radius * 2.0f));

        // From top to btm, perform SamplePosition to find a point on the nav mesh
        for (int i = 0; i < loops; i++)
        {
            Vector3 point = ray.GetPoint(radius + radius * 2.0f * i);
            NavMeshHit hit;
            if (NavMesh.SamplePosition(point, out hit, radius, NavMesh.AllAreas))
            {
                hitPoint = hit.position;
                return true;
            }
        }
        hitPoint = Vector3.zero;
        return false;
    }
}
