/*
 * Places objects around a (P,Q) torus knot. CalculateTorus finds the knot point and unit tangent
 * at a time value, builds a frame from them, and spaces a_segment around the curve by equal angles
 * plus a time-driven twist. PulseSpeed and PulseSize start coroutines that move m_speedOffset and
 * m_scaleOffset along curves. The scale offset feeds the knot directly, while the speed values are
 * only exposed through properties. The selected-object gizmo draws the knot in yellow.
 */
using UnityEngine;
using System.Collections;

public partial class Torus : MonoBehaviour
{
	[SerializeField]
	private int         m_torusP            = 5;    // induces the m_torusP rotational axis
	[SerializeField]
	private int         m_torusQ            = 2;    // induces the m_torusQ rotational axis
	[SerializeField]
	private float       m_scale             = 5f;   // overall scale of the m_scale
	/// <summary>
	/// Divides 360 degrees, so it must be non-zero; with 5 sections, segment 2 sits at 144 degrees.
	/// </summary>
	[SerializeField]
	private int         m_sections          = 5;    // How many sections to break the torus into
	/// <summary>
	/// Distance of each placed object from the knot curve, multiplied by the a_radius argument.
	/// </summary>
	[SerializeField]
	private float       m_radius            = 150f; // radius of the torus
	/// <summary>
	/// Multiplied by the a_time argument, so the twist grows with the time value the caller passes
	/// in.
	/// </summary>
	[SerializeField]
	private float       m_twist             = 2f;   // angle it should twist per sec
	[SerializeField]
	private float       m_speed             = 0.1f; // a scale of time
	/// <summary>
	/// Added to the knot point before the ring offset and before m_positionScale.
	/// </summary>
	[SerializeField]
	private UnityEngine.Vector3 m_offset    = UnityEngine.Vector3.zero;

	[SerializeField]
	private float				m_pulseScale			 = 0.0f;		// How much is the scale adjusted by
	[SerializeField]
	private float				m_pulseSpeed			 = 0.0f;		// how much is the speed adjusted by
	[SerializeField]
	private float				m_pulseScaleDuration	 = 2.0f;		// How long to take the scaling
	/// <summary>
	/// The default curve is flat at zero, so a pulse has no effect until the curve is edited.
	/// </summary>
	[SerializeField]
	private AnimationCurve		m_pulseScaleCurve		 = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);	// Easing curve for the scale pulse
	[SerializeField]
	private float				m_pulseSpeedDuration	 = 2.0f;		// How long to take pulsing the speed
	[SerializeField]
	private AnimationCurve		m_pulseSpeedCurve		 = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);	// Easing Curve for speed pulse
	[SerializeField]
	private int					m_debugDrawPoints		= 200;		// How many points to debug draw with
	/// <summary>
	/// Applied per axis after every offset, so it also scales m_offset and the ring radius.
	/// </summary>
	[SerializeField]
	private UnityEngine.Vector3	m_positionScale			= UnityEngine.Vector3.one;

	/// <summary>
	/// Changed only by the pulse coroutines. Each pulse adds onto the current value instead of
	/// resetting it, so repeated pulses accumulate the curve's end value.
	/// </summary>
	private float				m_scaleOffset;
	private float				m_speedOffset;

	public float Speed { get { return m_speed; } }
	public int Sections { get { return m_sections; } }
	public float SpeedOffset { get { return m_speedOffset; } }

	public void CalculateTorus(float a_time, int a_segment, out UnityEngine.Vector3 a_position, out UnityEngine.Quaternion a_rotation, float a_radius = 1.0f)
	{
		UnityEngine.Vector3 point;
		UnityEngine.Vector3 tangent;
		CalculateTorus(a_time, m_torusP, m_torusQ, m_scale + m_scaleOffset, out point, out tangent);

		UnityEngine.Vector3 v1 = point;
		// Crossing the point vector with the tangent gives a normal; crossing the tangent with
		// that normal gives a binormal perpendicular to the tangent.
		UnityEngine.Vector3 normal = UnityEngine.Vector3.Cross(v1, tangent);
		UnityEngine.Vector3 binormal = UnityEngine.Vector3.Cross(tangent, normal).normalized;

		float angle = a_segment * (360f / m_sections);

		float twist = angle + a_time * m_twist;

		// LookRotation faces along the tangent with up toward the binormal, then AngleAxis spins
		// that frame around the tangent by twist degrees.
		UnityEngine.Quaternion rotation = UnityEngine.Quaternion.AngleAxis(twist, tangent) * UnityEngine.Quaternion.LookRotation(tangent, binormal);

		// rotation*up is perpendicular to the tangent, so segments sit on a tube of radius
		// m_radius*a_radius around the knot.
		a_position = point + m_offset + (rotation * UnityEngine.Vector3.up) * m_radius * a_radius;
		a_position.Scale(m_positionScale);
		a_rotation = rotation;
	}

	private static void CalculateTorus(float a_time, float a_P, float a_Q, float a_scale, out UnityEngine.Vector3 a_point, out UnityEngine.Vector3 a_tangent)
	{
		a_point = CalculateTorusPoint(a_time, a_P, a_Q, a_scale);
		a_tangent = CalculateTorusTangent(a_time, a_P, a_Q, a_scale).normalized;
	}

	private static UnityEngine.Vector3 CalculateTorusPoint(float a_time, float a_P, float a_Q, float a_scale)
	{
		// v ranges from 0.5*scale to 1.5*scale as sin(P*t) swings between -1 and 1.
		float v = 0.5f * (2.0f + UnityEngine.Mathf.Sin(a_P * a_time)) * a_scale;
		float x = v * UnityEngine.Mathf.Cos(a_Q * a_time);
		float y = v * UnityEngine.Mathf.Cos(a_P * a_time);
		float z = v * UnityEngine.Mathf.Sin(a_Q * a_time);
		return new UnityEngine.Vector3(x, y, z);
	}

	private static UnityEngine.Vector3 CalculateTorusTangent(float a_time, float a_P, float a_Q, float a_scale)
	{
		float P = a_P;
		float scale = a_scale;
		float time = a_time;
		float Q = a_Q;
		// Time derivative of CalculateTorusPoint; the caller normalises it, so only its direction
		// matters.
		float x = 0.5f * P * scale * UnityEngine.Mathf.Cos(P * time) * UnityEngine.Mathf.Cos( Q * time)
				- 0.5f * Q * scale * (UnityEngine.Mathf.Sin(P * time) + 2.0f) * UnityEngine.Mathf.Sin(Q * time);

		float y = P * scale * (0.5f * UnityEngine.Mathf.Cos(P * time) * UnityEngine.Mathf.Cos(P * time)
				- 0.5f * UnityEngine.Mathf.Sin(P * time) * (UnityEngine.Mathf.Sin(P * time) + 2.0f));

		float z = 0.5f * Q * scale * (UnityEngine.Mathf.Sin(P * time) + 2.0f) * UnityEngine.Mathf.Cos(Q * time) + 0.5f * P * scale * UnityEngine.Mathf.Cos(P * time) * UnityEngine.Mathf.Sin(Q * time);

		return new UnityEngine.Vector3(x, y, z);
	}

	public void PulseSpeed()
	{
		StartCoroutine(DoPulseSpeed());
	}

	public void PulseSize()
	{
		StartCoroutine(DoPulseSize());
	}

	private System.Collections.IEnumerator DoPulseSpeed()
	{
		float offset = m_speedOffset;
		float time = UnityEngine.Time.time;
		// Uses scaled Time.time, so a pulse holds still while the time scale is zero.
		while ((UnityEngine.Time.time - time) < m_pulseSpeedDuration)
		{
			float t = (UnityEngine.Time.time - time) / m_pulseSpeedDuration;
			t = m_pulseSpeedCurve.Evaluate(t);
			m_speedOffset = offset + m_pulseSpeed * t;
			yield return null;
		}
		// Evaluates the curve at 1 because the loop can exit before t reaches 1; the default flat
		// curve returns to the starting offset.
		m_speedOffset = offset + m_pulseSpeed * m_pulseSpeedCurve.Evaluate(1);
	}

	private System.Collections.IEnumerator DoPulseSize()
	{
		float offset = m_scaleOffset;
		float time = UnityEngine.Time.time;
		while ((UnityEngine.Time.time - time) < m_pulseScaleDuration)
		{
			float t = (UnityEngine.Time.time - time) / m_pulseScaleDuration;
			t = m_pulseScaleCurve.Evaluate(t);
			m_scaleOffset = offset + m_pulseScale * t;
			yield return null;
		}
		m_scaleOffset = offset + m_pulseScale * m_pulseScaleCurve.Evaluate(1);
	}

	private void OnDrawGizmosSelected()
	{
		// Draws in local space so the gizmo follows the transform; m_positionScale is not applied
		// here.
		UnityEngine.Gizmos.matrix = transform.localToWorldMatrix;
		float increment = UnityEngine.Mathf.PI * 2f / m_debugDrawPoints;
		for (int i = 0; i < m_debugDrawPoints; ++i)
		{
			// Sample times run from -increment to just under 2π; with integer P and Q the first
			// point equals the last, which closes the loop.
			float a = (i - 1) * increment;
			float b = (i - 0) * increment;
			UnityEngine.Vector3 ptA = CalculateTorusPoint(a, m_torusP, m_torusQ, m_scale + m_scaleOffset) + m_offset;
			UnityEngine.Vector3 ptB = CalculateTorusPoint(b, m_torusP, m_torusQ, m_scale + m_scaleOffset) + m_offset;

			UnityEngine.Gizmos.color = UnityEngine.Color.yellow;
			UnityEngine.Gizmos.DrawLine(ptA, ptB);
		}
	}
}
