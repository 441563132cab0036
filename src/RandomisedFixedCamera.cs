/*
 * Holds a camera pose that is rewritten every late update from stored targets. Refresh picks new
 * targets by adding random offsets to the pose the camera had at Awake. The camera is disabled at
 * Start. Its pose, field of view, distance and easing settings are exposed through
 * ICameraProperties; the easing values are only passed through.
 */
using UnityEngine;

public class RandomisedFixedCamera : MonoBehaviour, ICameraProperties
{
	[SerializeField]
	private Camera m_camera;

	[SerializeField]
	private Vector2 m_xPosOffsetRange;

	[SerializeField]
	private Vector2 m_yPosOffsetRange;

	[SerializeField]
	private Vector2 m_zPosOffsetRange;

	[SerializeField]
	private Vector2 m_xRotOffsetRange;

	[SerializeField]
	private Vector2 m_yRotOffsetRange;

	[SerializeField]
	private Vector2 m_zRotOffsetRange;

	[SerializeField]
	private float m_distance = 4f;

	[SerializeField]
	private GoEaseType m_positionEaseType = GoEaseType.SineInOut;

	[SerializeField]
	private GoEaseType m_rotationEaseType = GoEaseType.SineInOut;

	[SerializeField]
	private GoEaseType m_fovEaseType = GoEaseType.SineInOut;

	[SerializeField]
	private float m_easeDuration = 1f;

	private Vector3 m_cachedLocalPosition;

	private Quaternion m_cachedLocalRotation;

	private Vector3 m_targetPosition;

	private Quaternion m_targetRotation;

	public Camera Camera => m_camera;

	private void Awake()
	{
		// Until Refresh runs, the camera sits straight back along local z at the set distance with
		// no rotation, for example (0, 0, -4) by default.
		m_targetPosition = new Vector3(0f, 0f, 0f - m_distance);
		m_targetRotation = Quaternion.identity;
		// The authored local pose is cached as the base that every Refresh offsets from, so
		// offsets never build up.
		m_cachedLocalPosition = Camera.transform.localPosition;
		m_cachedLocalRotation = Camera.transform.localRotation;
	}

	private void Start()
	{
		m_camera.enabled = false;
	}

	private void LateUpdate()
	{
		UpdateCameraTransform();
	}

	private void UpdateCameraTransform()
	{
		m_camera.transform.localPosition = m_targetPosition;
		m_camera.transform.localRotation = m_targetRotation;
	}

	public Vector3 WorldToViewportPoint(Vector3 a_worldPoint)
	{
		return m_camera.WorldToViewportPoint(a_worldPoint);
	}

	public Vector3 Position => m_camera.transform.position;

	public Quaternion Rotation => m_camera.transform.rotation;

	public Vector2 Distance => new Vector2(m_distance, m_distance);

	public float ListenerDistance => 0f;

	public float FOV => m_camera.fieldOfView;

	[ContextMenu("Refresh")]
	public void Refresh()
	{
		m_targetPosition = m_cachedLocalPosition;
		// Each range holds a minimum in x and a maximum in y; a cached x of 1 with range (-0.5,
		// 0.5) gives an x between 0.5 and 1.5.
		m_targetPosition.x += Random.Range(m_xPosOffsetRange.x, m_xPosOffsetRange.y);
		m_targetPosition.y += Random.Range(m_yPosOffsetRange.x, m_yPosOffsetRange.y);
		m_targetPosition.z += Random.Range(m_zPosOffsetRange.x, m_zPosOffsetRange.y);
		Vector3 eulerAngles = m_cachedLocalRotation.eulerAngles;
		eulerAngles.x += Random.Range(m_xRotOffsetRange.x, m_xRotOffsetRange.y);
		eulerAngles.y += Random.Range(m_yRotOffsetRange.x, m_yRotOffsetRange.y);
		eulerAngles.z += Random.Range(m_zRotOffsetRange.x, m_zRotOffsetRange.y);
		m_targetRotation = Quaternion.Euler(eulerAngles);
		UpdateCameraTransform();
	}

	public GoEaseType PositionEaseType => m_positionEaseType;

	public GoEaseType RotationEaseType => m_rotationEaseType;

	public GoEaseType FOVEaseType => m_fovEaseType;

	public float EaseDuration => m_easeDuration;
}
