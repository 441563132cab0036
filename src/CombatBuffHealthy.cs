/// <summary>
/// A buff whose effects stand while its target is at full health.
/// </summary>
public class CombatBuffHealthy : CombatBuff
{
    public CombatBuffHealthy(CombatEffectBuffHealthy a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Update()
    {
        Destroyable destroyable = Target.GetComponent<Destroyable>();
        // Without a Destroyable the effects never stand. Health at or above the current maximum
        // counts as full.
        SetApplied(destroyable != null && !destroyable.IsDead && destroyable.CurrentHealth >= destroyable.CurrentMaxHealth);
    }
}
