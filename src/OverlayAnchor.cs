using UnityEngine;

//
// Keeps the position of a 2D NGUI element anchored to a 3D world point
//
public class OverlayAnchor : MonoBehaviour
{
    [SerializeField]
    private Transform m_anchorTo;

    [SerializeField]
    private Camera m_worldCamera;

    [SerializeField]
    private Camera m_2dCamera;

    /// <summary>
    /// Runs every frame so the element follows the world point as it or either camera moves.
    /// </summary>
    private void Update()
    {
        NGUIMath.OverlayPosition(transform, m_anchorTo.position, m_worldCamera, m_2dCamera);
    }
}
