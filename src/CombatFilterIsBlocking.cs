/*
 * Passes when the entity's blocking state equals m_isBlocking. The entity blocks if its Actor runs
 * an ActionBlock, or failing that if its Controller reports Blocking. A missing entity, Actor or
 * needed Controller counts as not blocking.
 */
using UnityEngine;

public class CombatFilterIsBlocking : CombatFilter
{
	[SerializeField]
	private bool m_isBlocking = true;

	public CombatFilterIsBlocking()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return !m_isBlocking;
		}
		Actor actor = a_targetable.GetComponent<Actor>();
		if (actor == null)
		{
			return !m_isBlocking;
		}
		ActionBlock runningAction = actor.GetRunningAction<ActionBlock>();
		bool isBlocking = runningAction != null;
		// The Controller is consulted only when no ActionBlock is running.
		if (!isBlocking)
		{
			Controller controller = a_targetable.GetComponent<Controller>();
			if (controller == null)
			{
				return !m_isBlocking;
			}
			isBlocking = controller.Blocking;
		}
		return isBlocking == m_isBlocking;
	}
}
