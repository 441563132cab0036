/// <summary>
/// Destroys the target by applying damage equal to its Destroyable's computed maximum health,
/// passing true as ApplyDamage's second argument; nothing is reverted and targets without a
/// Destroyable are skipped.
/// </summary>
public class CombatEffectDestroy : CombatEffect
{
	protected override void Apply(ApplyContext a_context)
	{
		Targetable targetable = a_context.Target.Targetable;
		if (targetable != null)
		{
			Destroyable component = targetable.GetComponent<Destroyable>();
			if (component != null)
			{
				Destroyable.Damage a_damage = new Destroyable.Damage
				{
					Container = base.Container,
					Amount = component.CalculateMaxHealth()
				};
				component.ApplyDamage(a_damage, true);
			}
		}
	}

	public override string ToString()
	{
		return "Destroys the target";
	}
}
