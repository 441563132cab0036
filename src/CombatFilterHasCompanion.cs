/*
 * Passes when the current combat encounter has any CompanionCard among its spawner cards; the
 * entity and container are ignored.
 */
using System.Linq;

public class CombatFilterHasCompanion : CombatFilter
{
	public CombatFilterHasCompanion()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		return CombatEncounter.Instance.SpawnerCards.OfType<CompanionCard>().Any();
	}
}
