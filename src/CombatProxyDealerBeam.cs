/*
 * Spawns one CombatProxyBeam as a child and serves as its parent. The first valid target the beam
 * reports gets effects and marks the beam to disengage, so it expires and fades. When the beam
 * destroys itself it calls RemoveBeam, which disengages this proxy. RevertOnExit is false, so the
 * beam never calls Revert.
 */
using System;
using UnityEngine;

public class CombatProxyDealerBeam : CombatProxy, ICombatProxyBeamParent
{
	[SerializeField]
	private CombatProxyBeam m_beamPrefab;

	[SerializeField]
	private float m_beamDistance = 30f;

	[SerializeField]
	private float m_beamGrowTime = 2f;

	private CombatProxyBeam m_beam;

	public bool PendingDisengage
	{
		set
		{
			// Marks the beam regardless of the value assigned.
			m_beam.PendingDisengage = true;
		}
	}

	protected override void OnEngage()
	{
		m_beam = ObjectUtils.Instantiate(m_beamPrefab, base.transform, base.transform.position, base.transform.rotation);
		// Life 0 disables timed expiry, so the beam lasts until a target is hit or
		// PendingDisengage is set.
		m_beam.Engage(this, Vector3.forward * m_beamDistance, 0f, m_beamGrowTime);
	}

	protected override void OnDisengage()
	{
		m_beam = null;
	}

	public bool RevertOnExit => false;

	public void RemoveBeam(CombatProxyBeam a_beam)
	{
		Disengage();
	}

	public void Apply(CombatProxyBeam a_beam, Targetable a_target)
	{
		if (IsTarget(a_target))
		{
			ApplyEffects(new CombatTarget(a_target), base.transform);
			a_beam.PendingDisengage = true;
		}
	}

	public void Revert(CombatProxyBeam a_beam, Targetable a_target)
	{
		throw new NotSupportedException();
	}
}
