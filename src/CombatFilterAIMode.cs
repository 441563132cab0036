/*
 * Passes when the chosen entity has an AIController whose Mode equals m_aiMode; a null entity, or
 * one with no AIController, fails.
 */
using UnityEngine;

public class CombatFilterAIMode : CombatFilter
{
	[SerializeField]
	private AIMode m_aiMode;

	public CombatFilterAIMode()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		AIController component = a_targetable.GetComponent<AIController>();
		if (component == null)
		{
			return false;
		}
		return component.Mode == m_aiMode;
	}
}
