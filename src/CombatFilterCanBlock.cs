/*
 * Passes when the CanBlock value of the entity's Controller equals m_canBlock.
 */
using UnityEngine;

public class CombatFilterCanBlock : CombatFilter
{
	[SerializeField]
	private bool m_canBlock = true;

	public CombatFilterCanBlock()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		Controller component = a_targetable.GetComponent<Controller>();
		if (component == null)
		{
			// Without a Controller the entity counts as unable to block, so only a filter looking
			// for false passes.
			return !m_canBlock;
		}
		return component.CanBlock == m_canBlock;
	}
}
