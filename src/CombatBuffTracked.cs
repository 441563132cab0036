/// <summary>
/// A buff whose effects stand while the amount its track effect has counted is below the buff's value.
/// </summary>
public class CombatBuffTracked : CombatBuff
{
    public CombatBuffTracked(CombatEffectBuffTracked a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Update()
    {
        CombatEffectBuffTracked effect = (CombatEffectBuffTracked)Effect;
        // Without a track effect the effects never stand. They drop once the counted amount
        // reaches Value.
        SetApplied(effect.TrackEffect != null && effect.TrackEffect.Amount < effect.Value);
    }
}
