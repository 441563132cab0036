/*
 * Applies the same matching as CombatFilterHit, but to the Controller's LastHitBy record instead
 * of LastHit.
 */
using UnityEngine;

public class CombatFilterHitBy : CombatFilter
{
	[SerializeField]
	private string m_hitId;

	[SerializeField]
	private bool m_blocked;

	[SerializeField]
	private bool m_onlyBlockBreaker;

	public CombatFilterHitBy()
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
		Hit lastHitBy = component.LastHitBy;
		// An empty m_hitId accepts any id. Otherwise string.Compare makes a case-sensitive,
		// culture-sensitive comparison.
		if (!string.IsNullOrEmpty(m_hitId) && string.Compare(m_hitId, lastHitBy.Id) != 0)
		{
			return false;
		}
		if (m_blocked != lastHitBy.Blocked)
		{
			return false;
		}
		// BlockBreaker is required only when m_onlyBlockBreaker is set; otherwise the flag is
		// ignored.
		if (m_onlyBlockBreaker && !lastHitBy.BlockBreaker)
		{
			return false;
		}
		return true;
	}
}
