/// <summary>
/// Passes only for an entity whose AI component has a spawner with its Brimstone flag set. Null
/// entities, entities without AI and AIs with no spawner fail.
/// </summary>
public class CombatFilterBrimstone : CombatFilter
{
	public CombatFilterBrimstone()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		AI component = a_targetable.GetComponent<AI>();
		if (component == null)
		{
			return false;
		}
		if (component.Spawner != null)
		{
			return component.Spawner.Brimstone;
		}
		return false;
	}
}
