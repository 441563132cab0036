/*
 * Moves a transform along a spline built from the path transforms, placing it at the curve point
 * the spline reports as closest to the player camera's listener. The script also runs in edit
 * mode, where it draws the path points and the curve as gizmos.
 */
using Fentera.Cameras;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SoundPath : MonoBehaviour
{
	private Spline m_spline = new Spline();

	[SerializeField]
	private Transform m_transform;


	[SerializeField]
	private Transform[] m_pathTransforms;


	/// <summary>
	/// Null entries and a null array are skipped, so the spline gets only the points that exist.
	/// </summary>
	private IEnumerable<Vector3> PathPositions
	{
		get
		{
			if (m_pathTransforms != null)
			{
				foreach (var t in m_pathTransforms)
				{
					if (t != null)
					{
						yield return t.position;
					}
				}
			}
		}
	}


	private void Awake()
	{
		// The spline is built once, so path transforms moved later do not change it.
		m_spline.Build(PathPositions);
	}


	private void LateUpdate()
	{
		if (m_transform != null && m_spline.IsValid && PlayerCamera.Instance != null)
		{
			Vector3 pos = PlayerCamera.Instance.Listener.transform.position;
			m_transform.transform.position = m_spline.GetClosestPointOnCurve(pos);
		}
	}


	private void OnDrawGizmos()
	{
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.color = Color.yellow;

		foreach (var pos in PathPositions)
		{
			Gizmos.DrawWireSphere(pos, 0.2f);
		}

		if (m_spline.IsValid)
		{
			Gizmos.color = Color.white;
			float lastTime = 0;
			// The curve is drawn as straight segments sampled every 0.01 of the spline time.
			for (float time = 0.01f; time <= 1; time += 0.01f)
			{
				var p0 = m_spline.GetPointAtTime(lastTime);
				var p1 = m_spline.GetPointAtTime(time);

				Gizmos.DrawLine(p0, p1);

				lastTime = time;
			}
		}
	}
}
