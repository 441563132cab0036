/*
 * Chains hits across targets. Each hop picks a random valid target within m_range of the proxy's
 * current position. It then spawns a segment to that target's hit point, applies effects and moves
 * the proxy there. The first hop runs on engage and later hops every m_interval, until m_count
 * targets are hit or none is found. Expire then disengages all segments, and the next Update
 * disengages the proxy. Segments live under a separate parent created in OnEngage and destroyed in
 * OnDisengage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CombatProxyChainLightning : CombatProxy
{
	[SerializeField]
	private float m_range;

	[SerializeField]
	private int m_count;

	[SerializeField]
	private float m_interval;

	[SerializeField]
	private CombatProxyChainLightningSegment m_segmentPrefab;

	private Transform m_segmentParent;

	private float m_nextApplyTime;

	private bool m_isExpiring;

	private List<CombatProxyChainLightningSegment> m_segments = new List<CombatProxyChainLightningSegment>();

	private List<ProxyTarget> m_targets = new List<ProxyTarget>();

	private void Update()
	{
		// Checked first, so no hop happens after expiry.
		if (m_isExpiring)
		{
			Disengage();
		}
		else if (Time.time >= m_nextApplyTime)
		{
			ApplyToNextTarget();
		}
	}

	public void RemoveSegment(CombatProxyChainLightningSegment a_segment)
	{
		m_segments.Remove(a_segment);
	}

	protected override void OnEngage()
	{
		// A separate root keeps spawned segments in place while the proxy itself jumps from target
		// to target.
		m_segmentParent = new GameObject(base.name + "_SegmentParent").transform;
		ApplyToNextTarget();
	}

	protected override void OnDisengage()
	{
		m_targets.Clear();
		ObjectUtils.Destroy(m_segmentParent.gameObject);
		m_segmentParent = null;
	}

	private void Expire()
	{
		m_isExpiring = true;
		// Iterates backwards because each segment's Disengage calls RemoveSegment, which shrinks
		// m_segments.
		for (int i = m_segments.Count - 1; i >= 0; i--)
		{
			m_segments[i].Disengage();
		}
	}

	private void ApplyToNextTarget()
	{
		Targetable nextTarget = GetNextTarget();
		if (nextTarget != null)
		{
			Vector3 position = nextTarget.AimTransform.position;
			Model model = ModelUtils.GetModel(nextTarget);
			if (model != null)
			{
				// The "hit" attach node is used only when it differs from the model's own
				// transform. Otherwise the aim position stands.
				Transform transform = model.FindAttachNode("hit");
				if (transform != model.transform)
				{
					position = transform.position;
				}
			}
			Vector3 toTarget = position - base.transform.position;
			Vector3 normalized = toTarget.normalized;
			CombatProxyChainLightningSegment combatProxyChainLightningSegment = ObjectUtils.Instantiate(m_segmentPrefab, m_segmentParent, base.transform.position, Quaternion.LookRotation(normalized));
			ObjectUtils.SetLayerRecursively(combatProxyChainLightningSegment.gameObject, 0, base.gameObject.layer);
			combatProxyChainLightningSegment.Engage(this, position);
			m_segments.Add(combatProxyChainLightningSegment);
			int effectMask = ApplyEffects(new CombatTarget(nextTarget), base.transform);
			ProxyTarget item = new ProxyTarget(nextTarget, effectMask);
			m_targets.Add(item);
			m_nextApplyTime = Time.time + m_interval;
			// Moving onto the target makes the next search and segment start from here.
			base.transform.position = position;
			if (m_targets.Count >= m_count)
			{
				Expire();
			}
		}
		else
		{
			Expire();
		}
	}

	private Targetable GetNextTarget()
	{
		Targetable targetable = Targetable;
		BetterList<Targetable> betterList = targetable.EnumerateWithinRadius(m_range, TeamType.All);
		// Shuffling makes the choice random among valid candidates instead of following list
		// order.
		ListExtensions.Shuffle(betterList);
		for (int i = 0; i < betterList.size; i++)
		{
			Targetable targetable2 = betterList[i];
			if (IsTarget(targetable2))
			{
				return targetable2;
			}
		}
		return null;
	}

	private bool IsTarget(Targetable a_target)
	{
		if (!base.IsTarget(a_target))
		{
			return false;
		}
		// Skips the proxy's original target and the most recent hit, so it cannot bounce straight
		// back. Earlier targets can be hit again.
		if (Target.Targetable == a_target)
		{
			return false;
		}
		if (m_targets.Count > 0 && m_targets.Last().Targetable == a_target)
		{
			return false;
		}
		return true;
	}
}
