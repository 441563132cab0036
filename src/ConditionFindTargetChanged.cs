/*
 * Passes when the target found by the context actor's running find-target action differs from the
 * one found on the previous check. The last target is stored between calls, so each check also
 * updates it.
 */
using UnityEngine;

public class ConditionFindTargetChanged : Condition
{
	[SerializeField]
	private BehaviourUtils.Context m_context;

	/// <summary>
	/// The target from the previous successful lookup. It starts null, so the first non-null result
	/// counts as a change.
	/// </summary>
	private Targetable m_target;

	public override bool Check()
	{
		Actor contextActor = BehaviourUtils.GetContextActor(this, m_context);
		if (object.ReferenceEquals(contextActor, null))
		{
			return false;
		}
		IActionFindTarget runningAction = contextActor.GetRunningAction<IActionFindTarget>();
		// Early returns leave m_target unchanged, so the next lookup is compared with the older
		// target.
		if (runningAction == null)
		{
			return false;
		}
		Targetable target = m_target;
		// Overwritten before comparing, so two checks in a row with the same target give true and
		// then false.
		m_target = runningAction.FindTarget();
		return !(target == m_target);
	}
}
