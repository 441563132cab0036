/*
 * Passes when the IsMagic value of the entity's Controller equals m_isMagic. A missing entity or
 * Controller fails whichever value m_isMagic holds.
 */
using UnityEngine;

public class CombatFilterIsMagic : CombatFilter
{
	[SerializeField]
	private bool m_isMagic = true;

	public CombatFilterIsMagic()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		Controller component = a_targetable.GetComponent<Controller>();
		if (component == null)
		{
			return false;
		}
		return component.IsMagic == m_isMagic;
	}
}
