/*
 * Passes when whether the entity's Actor is running an ActionHit matches m_isReacting. An entity
 * without an Actor counts as not reacting.
 */
using UnityEngine;

public class CombatFilterIsReacting : CombatFilter
{
	[SerializeField]
	private bool m_isReacting = true;

	public CombatFilterIsReacting()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		Actor component = a_targetable.GetComponent<Actor>();
		if (component == null)
		{
			return !m_isReacting;
		}
		ActionHit runningAction = component.GetRunningAction<ActionHit>();
		return (runningAction != null) == m_isReacting;
	}
}
