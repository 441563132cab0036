/*
 * Blocks a dodge only while the flurry action is running and does not allow dodging.
 */
using UnityEngine;

public class ConditionFlurryDodgeTransition : Condition
{
	[SerializeField]
	private ActionMeleeFlurry m_flurry;

	public override bool Check()
	{
		// When the flurry is not running, this passes whatever CanDodge says.
		if (m_flurry.IsRunning && !m_flurry.CanDodge)
		{
			return false;
		}
		return true;
	}
}
