/*
 * Raises the Actor target's behaviour level by one on Apply and lowers it by one on Revert, so
 * each Apply/Revert pair leaves the level where it started.
 */
using UnityEngine;

public class CombatEffectBehaviourLevel : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		Actor actor = a_context.Target.Targetable.GetComponent<Actor>();
		if (actor != null)
		{
			actor.BehaviourLevel++;
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		Actor actor = a_context.Target.Targetable.GetComponent<Actor>();
		if (actor != null)
		{
			actor.BehaviourLevel--;
		}
	}

	public override string ToString()
	{
		return "Changes the target's behaviour level";
	}
}
