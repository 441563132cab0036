/*
 * Examines the LastHit record on the entity's Controller and passes when it matches the configured
 * id, blocked state and block-breaker requirement.
 */
using UnityEngine;

public class CombatFilterHit : CombatFilter
{
	[SerializeField]
	private string m_hitId;

	[SerializeField]
	private bool m_blocked;

	[SerializeField]
	private bool m_onlyBlockBreaker;

	public CombatFilterHit()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		Controller component = a_targetable.GetComponent<Controller>();
		if (component == null)
		{
			return false;
		}
		Hit lastHit = component.LastHit;
		// An empty m_hitId accepts any id; otherwise string.Compare must report equality.
		if (!string.IsNullOrEmpty(m_hitId) && string.Compare(m_hitId, lastHit.Id) != 0)
		{
			return false;
		}
		// Blocked must match exactly, so with m_blocked false a blocked hit fails.
		if (m_blocked != lastHit.Blocked)
		{
			return false;
		}
		if (m_onlyBlockBreaker && !lastHit.BlockBreaker)
		{
			return false;
		}
		return true;
	}
}
