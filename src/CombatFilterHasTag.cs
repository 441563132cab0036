/*
 * Passes when the entity's Controller returns a time for the tag named m_name. A null result from
 * GetTagTime, a null entity or a missing Controller fails.
 */
using UnityEngine;

public class CombatFilterHasTag : CombatFilter
{
	[SerializeField]
	private string m_name;

	public CombatFilterHasTag()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable != null)
		{
			Controller component = a_targetable.GetComponent<Controller>();
			if (component != null)
			{
				return component.GetTagTime(m_name).HasValue;
			}
		}
		return false;
	}
}
