/*
 * Play records the starting pose and time. Each LateUpdate then blends from that fixed start
 * toward the target's current pose, so a moving target is followed and held once reached.
 */
using UnityEngine;

// Moves its camera from where it stands onto a target over a duration.
public class CameraInterpolator : MonoBehaviour
{
	[SerializeField] private float m_duration = 1.0f;

	private Transform m_target;
	private Vector3 m_startPosition;
	private Quaternion m_startRotation;
	private float m_startTime;

	public void Play(Transform a_target)
	{
		m_target = a_target;
		m_startPosition = transform.position;
		m_startRotation = transform.rotation;
		m_startTime = Time.time;
	}

	private void LateUpdate()
	{
		if (m_target != null)
		{
			// Progress is the elapsed fraction of the duration: with a duration of 1, 0.5 s after
			// Play gives 0.5, which is halfway. A duration of zero or less snaps straight to the
			// target.
			float progress = m_duration > 0.0f ? Mathf.Clamp01((Time.time - m_startTime) / m_duration) : 1.0f;
			transform.position = Vector3.Lerp(m_startPosition, m_target.position, progress);
			transform.rotation = Quaternion.Slerp(m_startRotation, m_target.rotation, progress);
		}
	}
}
