/*
 * Moves a lightning bolt forward each frame, optionally steering toward its target, and lays down
 * a trail of segment objects spaced m_interval apart under a parent object created per engagement.
 * OnEnter and OnExit keep a reference-counted list of targets, so a target touching several
 * segments is counted once. Effects are applied either on first entry or, with m_applyOnInterval,
 * repeatedly to every listed target. Expire disengages the segments and sets a flag, so the
 * following Update disengages the proxy itself; OnDisengage may then revert effects and destroys
 * the segment parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatProxyLightning : CombatProxy
{
	private struct Hit
	{
		public Collider Collider;
		public float Distance;
	}

	[SerializeField] private float m_speed = 10.0f;
	[SerializeField] private float m_range;
	[SerializeField] private float m_timeOut;
	[SerializeField] private float m_trackingSpeed;
	[SerializeField] private bool m_applyOnInterval;
	[SerializeField] private float m_interval = 1.0f;
	[SerializeField] private float m_applyInterval = 1.0f;
	[SerializeField] private bool m_revertOnExit;
	[SerializeField] private CombatProxyLightningSegment m_segmentPrefab;

	[SerializeField] private bool m_expireOnEnemies = true;
	[SerializeField] private bool m_expireOnNeutrals;
	[SerializeField] private bool m_expireOnAllies;
	[SerializeField] private bool m_expireOnSelf;

	private List<CombatProxyLightningSegment> m_segments = new List<CombatProxyLightningSegment>();
	private List<ProxyTarget> m_targets = new List<ProxyTarget>();
	private Transform m_segmentParent;
	private Vector3 m_lastPosition;
	private float m_distance;
	private float m_time;
	private float m_nextApplyTime;
	private int m_collisionMask;
	private bool m_isExpiring;


	protected override void Awake()
	{
		base.Awake();

		// Only colliders on these four layers are seen by the raycast in FindHitAlongPath.
		m_collisionMask = 1 << LayerMask.NameToLayer("Default");
		m_collisionMask |= 1 << LayerMask.NameToLayer("Ground");
		m_collisionMask |= 1 << LayerMask.NameToLayer("Actor");
		m_collisionMask |= 1 << LayerMask.NameToLayer("Obstacle");
	}

	private void Update()
	{
		// Disengaging waits one frame after Expire, which only sets the flag and disengages the
		// segments.
		if (m_isExpiring)
		{
			Disengage();
			return;
		}

		// Elapsed time counts from m_time, which is set in OnEngage; a timeout of zero or less
		// disables this check.
		if (m_timeOut > 0.0f && Time.time - m_time > m_timeOut)
		{
			Expire();
			return;
		}

		// m_distance grows only on unobstructed moves, so the final move into a hit is not
		// counted.
		if (m_range > 0.0f && m_distance > m_range)
		{
			Expire();
			return;
		}

		// The tracking speed is in degrees per second: at 90 with a 0.02 second frame, the bolt
		// turns at most 1.8 degrees.
		if (m_trackingSpeed > 0.0f)
		{
			Vector3 targetPosition = Target.Position;
			if (Target.Targetable != null)
				targetPosition = Target.Targetable.transform.position;

			Vector3 direction = targetPosition - transform.position;
			Vector3 directionNormal = direction.normalized;
			Quaternion lookRotation = Quaternion.LookRotation(directionNormal);

			transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, m_trackingSpeed * Time.deltaTime);
		}

		float moveDistance = m_speed * Time.deltaTime;
		if (moveDistance > 0.0f)
		{
			Hit? hit;
			// On a hit, the bolt advances exactly to the hit point, then expires without dropping
			// segments for that frame.
			if (FindHitAlongPath(transform.position, transform.forward, out hit, moveDistance))
			{
				transform.position += transform.forward * hit.Value.Distance;

				Expire();
				return;
			}
			else
			{
				transform.position += transform.forward * moveDistance;
				m_distance += moveDistance;
			}
		}

		Vector3 move = transform.position - m_lastPosition;
		float moveMag = move.magnitude;
		if (moveMag > 0.0f)
		{
			move /= moveMag;

			// Segments are placed every whole interval from m_lastPosition: with an interval of 1
			// and 2.5 units travelled, two segments are added and 0.5 carries over to the next
			// frame.
			while (moveMag > m_interval)
			{
				m_lastPosition += move * m_interval;

				moveMag -= m_interval;

				// Add segment.
				CombatProxyLightningSegment segment = ObjectUtils.Instantiate(m_segmentPrefab, m_segmentParent, m_lastPosition, Quaternion.LookRotation(move));
				ObjectUtils.SetLayerRecursively(segment.gameObject, 0, gameObject.layer);
				segment.Engage(this);
				m_segments.Add(segment);
			}
		}

		// The first interval application happens m_applyInterval seconds after engaging, because
		// OnEngage sets m_nextApplyTime.
		if (m_applyOnInterval && Time.time > m_nextApplyTime)
		{
			m_nextApplyTime = Time.time + m_applyInterval;

			bool expire = false;

			for (int i = 0; i < m_targets.Count; ++i)
			{
				ProxyTarget proxyTarget = m_targets[i];

				// Destroyed targetables fail this Unity null check and are skipped, but they stay
				// in the list.
				if (proxyTarget.Targetable)
				{
					proxyTarget.EffectMask = ApplyEffects(new CombatTarget(proxyTarget.Targetable), transform);
					// The entry is written back so that it holds the latest effect mask, which
					// later reverts use.
					m_targets[i] = proxyTarget;

					if (ShouldExpire(proxyTarget.Targetable))
						expire = true;
				}
			}

			if (expire)
				Expire();
		}
	}

	public void OnEnter(Targetable a_target)
	{
		// Only valid targets are tracked; a repeat entry only raises the reference count, so
		// effects are not applied twice.
		if (IsTarget(a_target))
		{
			int index = GetTargetIndex(a_target);
			if (index == -1)
			{
				int effectMask = 0;

				if (!m_applyOnInterval)
					effectMask = ApplyEffects(new CombatTarget(a_target), transform);

				m_targets.Add(new ProxyTarget(a_target, effectMask));

				if (!m_applyOnInterval && ShouldExpire(a_target))
					Expire();
			}
			else
			{
				ProxyTarget proxyTarget = m_targets[index];

				m_targets[index] = new ProxyTarget
				{
					Targetable = proxyTarget.Targetable,
					EffectMask = proxyTarget.EffectMask,
					ReferenceCount = proxyTarget.ReferenceCount + 1
				};
			}
		}
	}

	public void OnExit(Targetable a_target)
	{
		int index = GetTargetIndex(a_target);
		if (index != -1)
		{
			ProxyTarget proxyTarget = m_targets[index];

			// The entry is removed only when its last reference leaves, and the mask recorded at
			// entry is reverted.
			if (proxyTarget.ReferenceCount == 1)
			{
				m_targets.RemoveAt(index);

				if (m_revertOnExit)
				{
					RevertEffects(new CombatTarget(a_target), proxyTarget.EffectMask);
				}
			}
			else
			{
				m_targets[index] = new ProxyTarget
				{
					Targetable = proxyTarget.Targetable,
					EffectMask = proxyTarget.EffectMask,
					ReferenceCount = proxyTarget.ReferenceCount - 1
				};
			}
		}
	}

	public void RemoveSegment(CombatProxyLightningSegment a_segment)
	{
		m_segments.Remove(a_segment);
	}

	protected override void OnEngage()
	{
		m_lastPosition = transform.position;

		m_time = Time.time;
		m_nextApplyTime = Time.time + m_applyInterval;

		// The parent is a separate root object, so the segments do not move with the bolt.
		GameObject segmentParent = new GameObject(name + "_SegmentParent");
		m_segmentParent = segmentParent.transform;
	}

	protected override void OnDisengage()
	{
		if (m_revertOnExit)
		{
			for (int i = 0; i < m_targets.Count; ++i)
			{
				ProxyTarget proxyTarget = m_targets[i];

				if (proxyTarget.Targetable)
				{
					RevertEffects(new CombatTarget(proxyTarget.Targetable), proxyTarget.EffectMask);
				}
			}
		}

		m_targets.Clear();

		// Destroying the parent also removes every segment placed under it.
		ObjectUtils.Destroy(m_segmentParent.gameObject);
		m_segmentParent = null;
	}


	private bool ShouldExpire(Targetable a_target)
	{
		if (a_target == Effect.Source && !m_expireOnSelf)
			return false;

		// The bolt expires if any enabled relation holds; with the defaults, only enemies cause
		// expiry.
		if (!m_expireOnEnemies || !Effect.Source.IsEnemy(a_target))
			if (!m_expireOnNeutrals || !Effect.Source.IsNeutral(a_target))
				if (!m_expireOnAllies || !Effect.Source.IsAlly(a_target))
					return false;

		return true;
	}

	private int GetTargetIndex(Targetable a_target)
	{
		for (int i = 0; i < m_targets.Count; ++i)
		{
			if (m_targets[i].Targetable == a_target)
				return i;
		}

		return -1;
	}

	private bool FindHitAlongPath(Vector3 a_position, Vector3 a_direction, out Hit? a_hit, float a_distance)
	{
		a_hit = null;

		RaycastHit[] raycastHits = Physics.RaycastAll(a_position, a_direction, a_distance, m_collisionMask);
		for (int i = 0; i < raycastHits.Length; ++i)
		{
			RaycastHit raycastHit = raycastHits[i];
			Targetable raycastTarget = raycastHit.collider.GetTargetable();
			// Colliders with no Targetable block the bolt, while targetables that are not valid
			// targets are passed through; the nearest qualifying hit is kept.
			if (raycastTarget == null || IsTarget(raycastTarget))
			{
				if (a_hit == null || raycastHit.distance < a_hit.Value.Distance)
				{
					a_hit = new Hit
					{
						Collider = raycastHit.collider,
						Distance = raycastHit.distance
					};
				}
			}
		}

		return a_hit != null;
	}

	private void Expire()
	{
		m_isExpiring = true;

		// Iterating backward keeps the loop valid if a segment's Disengage removes it from
		// m_segments through RemoveSegment.
		for (int i = m_segments.Count - 1; i >= 0; --i)
			m_segments[i].Disengage();
	}
}
