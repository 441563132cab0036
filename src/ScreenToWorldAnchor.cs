using UnityEngine;

/// <summary>
/// Each frame, places this object m_depth units along the target camera's ray through the point
/// where the source camera sees the source object. This lets it follow an object rendered by
/// another camera.
/// </summary>
public class ScreenToWorldAnchor : MonoBehaviour {

	[SerializeField]
	private Camera m_sourceCamera;

	[SerializeField]
	private GameObject m_sourceGameObject;

	[SerializeField]
	private Camera m_targetCamera;

	[SerializeField]
	private float m_depth;

	[SerializeField]
	private Vector2 m_cameraRelativeOffset = Vector2.zero; // Offset in lower left hand image coordinates (0 is far left/bottom, 1 is far right/top)

	[SerializeField]
	private Vector2 m_pixelOffset = Vector2.zero; // Offset in screen pixles

	/// <summary>
	/// Sets the target camera
	/// </summary>
	public Camera TargetCamera
	{
		set { m_targetCamera = value; }
	}

	void Update ()
	{
		Vector3 screenPosition = m_sourceCamera.WorldToScreenPoint( m_sourceGameObject.transform.position );
		// The relative offset is scaled by the source camera's pixel size: 0.5 on a
		// 1920-pixel-wide view moves 960 pixels. The fixed pixel offset is added after it.
		screenPosition.x += m_cameraRelativeOffset.x * m_sourceCamera.pixelWidth;
		screenPosition.y += m_cameraRelativeOffset.y * m_sourceCamera.pixelHeight;
		screenPosition.x += m_pixelOffset.x;
		screenPosition.y += m_pixelOffset.y;

		Ray screenRay = m_targetCamera.ScreenPointToRay( screenPosition );
		Vector3 targetPosition = screenRay.GetPoint( m_depth );

		transform.position = targetPosition;
	}

	/// <summary>
	/// Set the specified sourceCamera, sourceGameObject and targetCamera.
	/// </summary>
	/// <param name="a_sourceCamera">Source camera.</param>
	/// <param name="a_sourceGameObject">Source game object.</param>
	/// <param name="a_targetCamera">Target camera.</param>
	public void Set(Camera a_sourceCamera, GameObject a_sourceGameObject, Camera a_targetCamera)
	{
		m_sourceCamera = a_sourceCamera;
		m_sourceGameObject = a_sourceGameObject;
		m_targetCamera = a_targetCamera;
	}
}
