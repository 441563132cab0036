/*
 * Passes when the entity's ducking state equals m_isDucking. Ducking is read from a running
 * ActionDodge, and having no Actor or no running dodge counts as not ducking.
 */
using UnityEngine;

public class CombatFilterIsDucking : CombatFilter
{
	[SerializeField]
	private bool m_isDucking = true;

	public CombatFilterIsDucking()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		Actor component = a_targetable.GetComponent<Actor>();
		if (component == null)
		{
			return !m_isDucking;
		}
		ActionDodge runningAction = component.GetRunningAction<ActionDodge>();
		if (runningAction == null)
		{
			return !m_isDucking;
		}
		return runningAction.IsDucking == m_isDucking;
	}
}
