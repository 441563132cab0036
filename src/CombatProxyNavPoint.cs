/*
 * Like the interval proxy, but each application lands on a random navigation point. The point
 * comes from within m_range of the effect source when m_range.y is positive, or from all nav
 * points in the level otherwise. With tracking on, points near earlier picks are skipped so that
 * hits spread out. After m_count hits it expires, then disengages once visuals and audio end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CombatProxyNavPoint : CombatProxy
{
	[SerializeField] private Vector2 m_range;
	[SerializeField] private float m_interval = 1.0f;
	[SerializeField] private int m_count = 3;
	[SerializeField] private bool m_trackUsedPoints;

	private List<Vector3> m_navPoints = new List<Vector3>();
	private List<Vector3> m_usedNavPoints;
	private int m_current;
	private bool m_isExpiring;


	protected override void Awake()
	{
		base.Awake();
		if(m_trackUsedPoints)
			m_usedNavPoints = new List<Vector3>();
	}
	private void Update()
	{
		if (m_isExpiring && !this.IsAlive() && !this.IsAudioAlive() )
		{
			Disengage();
		}
	}

	protected override void OnEngage()
	{
		m_current = 0;
		if (m_count > 0)
		{
			Invoke("Apply", m_interval);
		}
	}

	protected override void OnDisengage()
	{
		if (!m_isExpiring)
			Expire();
		m_isExpiring = false;
	}


	private void Apply()
	{
		Vector3 center = Effect.Source.transform.position;

		List<Vector3> list;

		if (m_range.y > 0f)
			list = Level.Instance.GetNavPointsInRange(center, m_range);
		else
			list = Level.Instance.GetAllNavPoints();

		if (m_trackUsedPoints)
		{
			for (int i = 0; i < list.Count; i++)
			{
				Vector3 navPoint = list[i];
				// This compares squared distances, so the threshold is one unit. For example, a
				// point 0.8 from a used one gives 0.64, which is not above 1, so the point is
				// excluded.
				bool further = m_usedNavPoints.All((Vector3 np) => (navPoint - np).sqrMagnitude > 1f);
				if (further)
				{
					m_navPoints.Add(navPoint);
				}
			}
			// If every point lies near a used one, the full list is used again so that there is
			// still a candidate.
			if (m_navPoints.Count == 0)
			{
				m_navPoints.AddRange(list);
			}
		}
		else
			m_navPoints.AddRange(list);
		
		Vector3 position;
		if (m_navPoints.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, m_navPoints.Count);
			position = m_navPoints[index];
			if (m_trackUsedPoints)
				m_usedNavPoints.Add(position);
			m_navPoints.Clear();
		}
		else
			position = center;

		ApplyEffects(new CombatTarget(position), transform);

		if ((++m_current) < m_count)
		{
			Invoke("Apply", m_interval);
		}
		else
		{
			Expire();
		}
	}

	private void Expire()
	{
		m_isExpiring = true;

		EffectUtils.Stop(this);

		TriggerStopEffect();

		CancelInvoke();
	}
}
