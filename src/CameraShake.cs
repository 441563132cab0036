/*
 * Registers itself with PlayerCamera as a modifier while enabled, and unregisters when disabled.
 * Apply jitters the given transform at random in x and y.
 */
using Fentera.Cameras;
using UnityEngine;

// Shakes the player's camera while it lives: an offset that dies away over its duration.
public class CameraShake : MonoBehaviour, ICameraModifier
{
	[SerializeField] private float m_duration = 0.5f;
	[SerializeField] private float m_amplitude = 0.1f;

	private float m_endTime;

	public bool IsAlive { get { return Time.time < m_endTime; } }

	private void OnEnable()
	{
		m_endTime = Time.time + m_duration;
		if (PlayerCamera.Instance != null)
		{
			PlayerCamera.Instance.Add(this);
		}
	}

	private void OnDisable()
	{
		if (PlayerCamera.Instance != null)
		{
			PlayerCamera.Instance.Remove(this);
		}
	}

	public void Apply(Transform a_transform)
	{
		if (IsAlive)
		{
			// Strength falls linearly from the amplitude to zero. With an amplitude of 0.1, a
			// duration of 0.5 and 0.25 s left, it is 0.05. A zero duration is never alive, so this
			// never divides by zero.
			float strength = m_amplitude * (m_endTime - Time.time) / m_duration;
			a_transform.position += new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0.0f);
		}
	}
}
