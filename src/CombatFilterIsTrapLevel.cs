/// <summary>
/// Passes when the current Level is a trap level; the entity and container are ignored.
/// </summary>
public class CombatFilterIsTrapLevel : CombatFilter
{
	public CombatFilterIsTrapLevel()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		return Level.Instance.IsTrapLevel;
	}
}
