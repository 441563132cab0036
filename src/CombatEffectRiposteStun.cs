/*
 * Stuns the target only if one of its running actions targets this effect's Source and is
 * blockable, then reports the riposte to the Source's controller. The target's Actor comes from
 * the ActorManager lookup, and the loop stops at the first match, so the stun runs at most once
 * per apply.
 */
using UnityEngine;
using Fentera;

public class CombatEffectRiposteStun : CombatEffectStun
{
	protected override void Apply(ApplyContext a_context)
	{
		Actor value;
		if (a_context.Target.Targetable != null && ActorManager.Instance.TargetsByTargetable.TryGetValue(a_context.Target.Targetable, out value))
		{
			System.Collections.Generic.List<Fentera.Action> runningActions = value.RunningActions;
			foreach (Fentera.Action action in runningActions)
			{
				// An action qualifies only if it is both an IActionTarget and an
				// ICombatEffectContainer.
				IActionTarget actionTarget = action as IActionTarget;
				ICombatEffectContainer combatEffectContainer = action as ICombatEffectContainer;
				if (!object.ReferenceEquals(actionTarget, null) && !object.ReferenceEquals(combatEffectContainer, null) && object.ReferenceEquals(actionTarget.Target, Source) && combatEffectContainer.IsBlockable)
				{
					base.Apply(a_context);
					if (Source.Controller != null)
					{
						Source.Controller.RiposteStun(a_context.Target.Targetable);
					}
					break;
				}
			}
		}
	}

	public override string ToString()
	{
		return "Stuns the target if and only if they are targeting the source";
	}
}
