/*
 * Singleton holding serialized portal transforms and answering range queries against them,
 * measured on the horizontal plane.
 */
using UnityEngine;
using System.Collections.Generic;

public class PortalManager : MonoBehaviour
{
    /// <summary>
    /// Result list shared by both queries; each call clears it, so a caller must copy the result
    /// before querying again.
    /// </summary>
    List<Transform> m_transformsQuery = new List<Transform>();

    static PortalManager m_instance;

    [SerializeField]
    Transform[] m_portalTransforms;

    public static PortalManager Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        m_instance = this;
    }

	void OnDestroy()
    {
        m_instance = null;
    }

	public List<Transform> GetPortalTransformsInRange(Vector3 a_origin, Vector2 a_range)
    {
        m_transformsQuery.Clear();

        for (int i = 0; i < m_portalTransforms.Length; i++)
        {
            var portal = m_portalTransforms[i];

            // Only transforms with no children qualify.
            if (portal.childCount == 0)
            {
                Vector3 offset = (a_origin - portal.position);
                // Height is ignored: origin (3,5,4) and portal (0,0,0) give a distance of 5.
                offset.y = 0;

                float distance = offset.magnitude;
                // Both bounds are exclusive: with range (2,10), a distance of exactly 2 or 10 is
                // rejected.
                if (distance > a_range.x && distance < a_range.y)
                {
                    m_transformsQuery.Add(portal);
                }
            }
        }

        return m_transformsQuery;
    }

    public List<Transform> GetPortalTransformsInRange(Vector3 a_origin, float a_minRange)
    {
        m_transformsQuery.Clear();

        for (int i = 0; i < m_portalTransforms.Length; i++)
        {
            var portal = m_portalTransforms[i];

            if (portal.childCount == 0)
            {
                Vector3 offset = (a_origin - portal.position);
                offset.y = 0;

                float distance = offset.magnitude;
                // Only a lower bound here, also exclusive.
                if (distance > a_minRange)
                {
                    m_transformsQuery.Add(portal);
                }
            }
        }

        return m_transformsQuery;
    }
}
