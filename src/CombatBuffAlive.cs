/// <summary>
/// A buff whose effects stand while its target is alive: reverted when it dies, applied again if it is reanimated.
/// </summary>
public class CombatBuffAlive : CombatBuff
{
    public CombatBuffAlive(CombatEffectBuffAlive a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Update()
    {
        Destroyable destroyable = Target.GetComponent<Destroyable>();
        // A target without a Destroyable cannot die, so its effects stand. Each Update decides
        // again whether they apply.
        SetApplied(destroyable == null || !destroyable.IsDead);
    }
}
