using UnityEngine;

/// <summary>
/// Keeps its transform at a point of a camera's view: the offset is in viewport units (0..1), the distance in front of the camera.
/// </summary>
public class CameraAnchor : MonoBehaviour
{
    [SerializeField]
    private Camera m_targetCamera;

    [SerializeField]
    private Vector2 m_relativeOffset = new Vector2(0.5f, 0.5f);

    [SerializeField]
    private float m_distance = 10.0f;

    public Camera TargetCamera
    {
        get { return m_targetCamera; }
        set { m_targetCamera = value; }
    }

    public void SetRelativeOffset(Vector2 a_relativeOffset)
    {
        m_relativeOffset = a_relativeOffset;
        UpdatePosition();
    }

    /// <summary>
    /// Does nothing without a camera. The offset is scaled into the camera's pixel rect, so (0.5,
    /// 0.5) on a 1920x1080 rect at the origin gives (960, 540). The z value is the distance in
    /// front of the camera.
    /// </summary>
    public void UpdatePosition()
    {
        if (m_targetCamera != null)
        {
            Rect pixels = m_targetCamera.pixelRect;
            Vector3 screenPoint = new Vector3(pixels.x + m_relativeOffset.x * pixels.width, pixels.y + m_relativeOffset.y * pixels.height, m_distance);
            transform.position = m_targetCamera.ScreenToWorldPoint(screenPoint);
        }
    }
}
