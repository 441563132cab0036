/// <summary>
/// Passes only when every child filter gathered by CombatFilterGroup passes. The static Check is
/// also used by other group filters to AND an arbitrary filter array; it stops at the first failing
/// filter, and an empty array passes.
/// </summary>
public class CombatFilterAND : CombatFilterGroup
{
	public CombatFilterAND()
		: base()
	{
	}

	public static bool Check(ICombatEffectContainer a_container, Targetable a_targetable, CombatFilter[] a_filters)
	{
		CombatFilter[] array = a_filters;
		foreach (CombatFilter combatFilter in array)
		{
			if (!combatFilter.DoCheck(a_container, a_targetable))
			{
				return false;
			}
		}
		return true;
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		return Check(a_container, a_targetable, base.Filters);
	}
}
