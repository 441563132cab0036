/*
 * Keeps a UI object over a 3D transform by projecting its position to the screen through the 3D UI
 * camera, then back into the 2D UI camera's world, plus an offset.
 */
using UnityEngine;

public class UIAttachment : MonoBehaviour
{
    private Transform m_transformTarget;
    private Vector3 m_offset;

    public void Set(Transform a_target, Vector3 a_offset)
    {
        m_transformTarget = a_target;
        m_offset = a_offset;
    }

    virtual protected void LateUpdate()
    {
        if (m_transformTarget != null)
        {
            UpdatePosition();
        }
    }

    private void UpdatePosition()
    {
        Vector3 screen = UI3D.Instance.UICamera.cachedCamera.WorldToScreenPoint(m_transformTarget.transform.position);
        // Depth is zeroed, so the 2D camera unprojects at distance zero rather than at the 3D
        // depth.
        screen.z = 0.0f;
        Vector3 world = UI2D.Instance.UICamera.cachedCamera.ScreenToWorldPoint(screen) + m_offset;
        transform.position = world;
    }
}
