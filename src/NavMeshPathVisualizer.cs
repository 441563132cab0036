/*
 * Shows the NavMeshAgent's current path in a LineRenderer on every late update, adding a thin
 * renderer if none is attached. Point 0 follows the object's own position, and the later points
 * take the path's corners from index 1 onward.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMeshPathVisualizer : MonoBehaviour
{
    private LineRenderer m_line;
    private NavMeshAgent m_agent;
    
    void Awake ()
    {
        m_line = GetComponent<LineRenderer>();
        if (m_line == null)
        {
            m_line = gameObject.AddComponent<LineRenderer>();
            m_line.startWidth = 0.1f;
            m_line.material = new UnityEngine.Material(Shader.Find("Diffuse"));
        }

        m_agent = GetComponent<NavMeshAgent>();
    }
    
    void LateUpdate ()
    {
        m_line.SetPosition(0, transform.position);

        DrawPath(m_agent.path);
    }

    void DrawPath (NavMeshPath path)
    {
        var corners = path.corners;
        // A path with fewer than two corners leaves the line as it was.
        if (corners.Length < 2)
            return;
        m_line.positionCount = corners.Length;

        for (int i = 1; i < corners.Length; ++i)
            m_line.SetPosition(i, corners[i]);
    }
}
