/// <summary>
/// Passes when the entity's current Team differs from its InitialTeam; a null entity fails.
/// </summary>
public class CombatFilterConfused : CombatFilter
{
	public CombatFilterConfused()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		return a_targetable.Team != a_targetable.InitialTeam;
	}
}
