/*
 * Turns a transform from its current local rotation by the Euler offset over the duration, shaping
 * progress with a curve.
 */
using System.Collections;
using UnityEngine;

public class TrapPhaseRotate : TrapPhase
{
	[SerializeField]
	private Transform m_transform;

	[SerializeField]
	private Vector3 m_rotation;

	[SerializeField]
	private float m_duration;

	[SerializeField]
	private AnimationCurve m_curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	protected override IEnumerator Process()
	{
		Quaternion from = m_transform.localRotation;
		Quaternion to = Quaternion.Euler(m_rotation) * from;
		float t0 = Time.time;
		while (Time.time - t0 < m_duration)
		{
			// With a 2-second duration and a linear curve, one second in gives t = 0.5, which is
			// halfway.
			float t = Mathf.Clamp01((Time.time - t0) / m_duration);
			t = Mathf.Clamp01(m_curve.Evaluate(t));
			m_transform.localRotation = Quaternion.Slerp(from, to, t);
			yield return null;
		}
		// Applying the curve's end value after the loop lands the rotation exactly; with a
		// duration of zero the loop is skipped and only this step runs.
		float final = Mathf.Clamp01(m_curve.Evaluate(1f));
		m_transform.localRotation = Quaternion.Slerp(from, to, final);
	}
}
