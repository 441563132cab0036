/*
 * Decides whether a dodge may start, based on the melee and flurry actions.
 */
using UnityEngine;

public class ConditionDodgeTransition : Condition
{
	[SerializeField]
	private ActionMelee m_melee;

	[SerializeField]
	private ActionMeleeFlurry m_flurry;

	public override bool Check()
	{
		// While the melee runs, its CanDodge alone decides and the flurry is not consulted.
		if (m_melee.IsRunning)
		{
			return m_melee.CanDodge;
		}
		// Otherwise only a running flurry that forbids dodging blocks. With neither action
		// running, the check passes.
		if (m_flurry.IsRunning && !m_flurry.CanDodge)
		{
			return false;
		}
		return true;
	}
}
