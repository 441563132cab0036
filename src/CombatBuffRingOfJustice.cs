/// <summary>
/// The Ring of Justice buff: its effects stand while the buff lasts.
/// </summary>
public class CombatBuffRingOfJustice : CombatBuff
{
    /// <summary>
    /// There are no overrides, so the base CombatBuff alone decides when the effects apply.
    /// </summary>
    public CombatBuffRingOfJustice(CombatEffectBuffRingOfJustice a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }
}
