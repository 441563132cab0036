/*
 * Keeps a UI element over a scene object by projecting the object through the scene camera into
 * screen space and back through the UI camera every frame, then adding m_offset.
 */
using UnityEngine;

public class WorldToScreenAnchor : MonoBehaviour
{
	[SerializeField]
	private GameObject m_sourceGameObject;
	[SerializeField]
	private Camera m_camera;
	[SerializeField]
	private Vector3 m_offset;
	[SerializeField]
	private bool m_zeroZAxis;

	private void OnEnable()
	{
		UpdatePosition();
	}

	private void Update()
	{
		UpdatePosition();
	}

	private void UpdatePosition()
	{
		if (m_sourceGameObject != null && m_camera != null && UI2D.Instance != null)
		{
			var screenPosition = m_camera.WorldToScreenPoint(m_sourceGameObject.transform.position);
			// WorldToScreenPoint gives depth in front of the scene camera, which
			// ScreenToWorldPoint would use as distance from the UI camera. Zeroing it puts the
			// result on the UI camera's own plane.
			if (m_zeroZAxis)
			{
				screenPosition.z = 0;
			}
			var worldPosition = UI2D.Instance.UICamera.cachedCamera.ScreenToWorldPoint(screenPosition) + m_offset;
			transform.position = worldPosition;
		}
	}

	/// <summary>
	/// Only stores the targets. The position follows on the next Update or on enable.
	/// </summary>
	public void Set(Camera a_camera, GameObject a_sourceGameObject)
	{
		m_camera = a_camera;
		m_sourceGameObject = a_sourceGameObject;
	}
}
