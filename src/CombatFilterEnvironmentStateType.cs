/*
 * Passes when the current environment state's type shares a bit with the m_type flag mask. A
 * missing manager or no current state fails, and the entity is not consulted.
 */
using Fentera.EnvironmentalStates;
using UnityEngine;

public class CombatFilterEnvironmentStateType : CombatFilter
{
	[SerializeField]
	[EnumFlag]
	private EnvironmentStateType m_type;

	public CombatFilterEnvironmentStateType()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		EnvironmentStateManager instance = EnvironmentStateManager.Instance;
		if (instance == null)
		{
			return false;
		}
		EnvironmentState currentState = instance.CurrentState;
		if (currentState == null)
		{
			return false;
		}
		return (currentState.Type & m_type) != 0;
	}
}
