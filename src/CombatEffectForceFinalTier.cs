/// <summary>
/// Counts active "force final tier" effects on a player's combat component: Apply adds one and
/// Revert removes one, so overlapping effects stack. The attacks stay forced while any one of them
/// is active.
/// </summary>
public class CombatEffectForceFinalTier : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			PlayerController player = a_context.Target.Targetable.GetComponent<PlayerController>();
			if (player != null)
			{
				player.Combat.ForceFinalTier += 1;
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			PlayerController player = a_context.Target.Targetable.GetComponent<PlayerController>();
			if (player != null)
			{
				player.Combat.ForceFinalTier -= 1;
			}
		}
	}

	public override string ToString()
	{
		return "Forces the target's attacks to be chosen from the final tier";
	}
}
