/*
 * Adds one to the global count for each enemy creature destroyed by a thrown ability aimed in
 * Direction mode with the "AbilityShoot" animation.
 */
using UnityEngine;

public class Achievement_Marksman : Achievement_GlobalCount
{
	public override void Load()
	{
		base.Load();

		Destroyable.OnDestroyableDestroyed += OnDestroyableDestroyed;
	}

	public override void Unload()
	{
		Destroyable.OnDestroyableDestroyed -= OnDestroyableDestroyed;

		base.Unload();
	}

	private void OnDestroyableDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
	{
		var combatContainer = CombatUtils.GetTopContainer(a_container);
		if (combatContainer == null)
		{
			return;
		}

		var abilityThrown = combatContainer as AbilityThrown;
		// All three tests must pass; any other thrown ability, or a container that is not thrown,
		// ends here.
		if (abilityThrown == null || abilityThrown.Mode != AbilityThrown.TargetMode.Direction || abilityThrown.Animation != "AbilityShoot")
		{
			return;
		}

		var targetable = a_destroyable.GetComponent<Targetable>();
		if (targetable != null && targetable.Team == TeamType.Enemy)
		{
			// An enemy Targetable alone is not enough; the object must also carry a Creature.
			var creature = a_destroyable.GetComponent<Creature>();
			if (creature != null)
			{
				Count++;
			}
		}
	}
}
