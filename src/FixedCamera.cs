using UnityEngine;

// A camera placement that stays where it was put in the scene; the card camera blends to it.
// The reveal camera may be moved over the map to follow a point and put back at its start.
public class FixedCamera : MonoBehaviour, ICameraProperties
{
	[SerializeField] private Camera m_camera;
	[SerializeField] private float m_distance = 4f;
	[SerializeField] private float m_listenerDistance = 0f;
	[SerializeField] private GoEaseType m_positionEaseType = GoEaseType.SineInOut;
	[SerializeField] private GoEaseType m_rotationEaseType = GoEaseType.SineInOut;
	[SerializeField] private GoEaseType m_fovEaseType = GoEaseType.SineInOut;
	[SerializeField] private float m_easeDuration = 1f;

	private Vector3 m_startPosition;
	private bool m_movementEnabled;

	public Camera Camera => m_camera;
	public Vector3 Position => transform.position;
	public Quaternion Rotation => transform.rotation;
	public Vector2 Distance => new Vector2(m_distance, m_distance);
	public float ListenerDistance => m_listenerDistance;
	/// <summary>
	/// Falls back to 60 when no camera is assigned.
	/// </summary>
	public float FOV => m_camera != null ? m_camera.fieldOfView : 60f;
	public GoEaseType PositionEaseType => m_positionEaseType;
	public GoEaseType RotationEaseType => m_rotationEaseType;
	public GoEaseType FOVEaseType => m_fovEaseType;
	public float EaseDuration => m_easeDuration;

	private void Awake()
	{
		// The position held at Awake becomes the home that ResetToStart returns to.
		m_startPosition = transform.position;
	}

	public Vector3 WorldToViewportPoint(Vector3 a_worldPoint)
	{
		// Unlike FOV, this has no fallback for a missing camera.
		return m_camera.WorldToViewportPoint(a_worldPoint);
	}

	// slides the camera across the table, at its own height, over the given point
	public void EnableMovement(Vector3 a_focusPoint)
	{
		m_movementEnabled = true;
		transform.position = new Vector3(a_focusPoint.x, m_startPosition.y, a_focusPoint.z);
	}

	/// <summary>
	/// Only clears the flag; the camera stays where EnableMovement put it until ResetToStart.
	/// </summary>
	public void DisableMovement()
	{
		m_movementEnabled = false;
	}

	public void ResetToStart()
	{
		// Does nothing while movement is enabled, so DisableMovement must come first.
		if (false == m_movementEnabled)
		{
			transform.position = m_startPosition;
		}
	}
}
