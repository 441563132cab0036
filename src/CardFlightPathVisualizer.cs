/*
 * Draws editor gizmos that preview a motion along a flight path between two transforms.
 * OnDrawGizmos compares the three serialized inputs with cached copies and rebuilds a MotionTarget
 * through UpdateTarget when any of them changes. While a target exists, it draws the straight line
 * between the ends, the axes from MotionController.GetAxes, the sampled curve and rotation
 * markers.
 */
using UnityEngine;

public class CardFlightPathVisualizer : MonoBehaviour
{
	[SerializeField]
	private Transform m_from;

	[SerializeField]
	private Transform m_to;

	[SerializeField]
	private FlightPath m_flightPath;

	[SerializeField]
	[Range(10, 50)]
	private int m_resolution = 10;
	[SerializeField]
	private int m_markers = 1;
	/// <summary>
	/// These hold the last references OnDrawGizmos saw, so the target is rebuilt only on frames
	/// where an input reference changed.
	/// </summary>
	private Transform m_cachedFrom;
	private Transform m_cachedTo;
	private FlightPath m_cachedFlightPath;
	private MotionTarget m_target;

	private void UpdateTarget()
	{
		if (m_cachedTo != null && m_cachedFrom != null && m_cachedFlightPath != null)
		{
			// The target copies world positions when it is built, and it is rebuilt only when a
			// reference changes. Moving a transform without reassigning it therefore leaves the
			// preview at the old positions.
			m_target = new MotionTarget
			{
				FlightPath = m_cachedFlightPath,
				FromPosition = m_cachedFrom.transform.position,
				ToPosition = m_cachedTo.transform.position
			};
		}
		else
		{
			m_target = null;
		}
	}

	private void OnDrawGizmos()
	{
		if (m_to != m_cachedTo)
		{
			m_cachedTo = m_to;
			UpdateTarget();
		}

		if (m_from != m_cachedFrom)
		{
			m_cachedFrom = m_from;
			UpdateTarget();
		}

		if (m_flightPath != m_cachedFlightPath)
		{
			m_cachedFlightPath = m_flightPath;
			UpdateTarget();
		}

		if (m_target != null)
		{
			Vector3 p = m_target.ToPosition;
			if (m_target.Parent != null) p = m_target.Parent.TransformPoint(p);

			Gizmos.color = Color.white;
			Vector3 origin = m_target.FromPosition;
			// draw calculation points
			Gizmos.DrawLine(origin, p);

			Vector3 direction;
			Vector3 xDirection;
			Vector3 yDirection;

			// draw axes
			direction = (p - origin).normalized;
			// direction is passed by ref, so the blue line drawn next uses whatever value GetAxes
			// leaves in it.
			MotionController.GetAxes(m_target.FlightPath, ref direction, out xDirection, out yDirection);

			Gizmos.color = Color.blue;
			Gizmos.DrawLine(origin, origin + direction);

			Gizmos.color = Color.red;
			Gizmos.DrawLine(origin, m_target.FromPosition + xDirection);

			Gizmos.color = Color.green;
			Gizmos.DrawLine(origin, origin + yDirection);

			for (int i = 0; i < m_resolution; i++)
			{
				// With resolution 10, segment i joins the positions at fractions i/10 and
				// (i+1)/10, so the ten segments span 0 to 1.
				float w = (float)i / m_resolution;
				float nw = (float)(i + 1) / m_resolution;

				Vector3 a = MotionController.CalculatePosition(m_target, w);
				Vector3 b = MotionController.CalculatePosition(m_target, nw);

				Gizmos.color = Color.yellow;
				Gizmos.DrawLine(a, b);

				// Markers go at the end of every m_markers-th segment, using the rotation at that
				// fraction. With 2 markers and resolution 10 they sit on segments 0, 2, 4, 6 and
				// 8.
				if (i % m_markers == 0)
				{
					Quaternion r = MotionController.CalculateRotation(m_target, nw);

					Gizmos.color = Color.cyan;
					Vector3 forward = r * Vector3.forward;
					Gizmos.DrawLine(b, b + forward * 0.2f);

					Gizmos.color = Color.grey;
					Vector3 up = r * Vector3.up;
					Gizmos.DrawLine(b, b + up * 0.2f);

					Gizmos.color = Color.magenta;
					Vector3 right = r * Vector3.right;
					Gizmos.DrawLine(b, b + right * 0.2f);
				}
			}
		}
	}
}
