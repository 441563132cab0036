/// <summary>
/// The Hunter's Blade highlight on a target: its effects stand while the buff lasts.
/// </summary>
public class CombatBuffHuntersBlade : CombatBuff
{
    /// <summary>
    /// There are no overrides, so the base CombatBuff alone decides when the effects apply.
    /// </summary>
    public CombatBuffHuntersBlade(CombatEffectBuffHuntersBlade a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }
}
