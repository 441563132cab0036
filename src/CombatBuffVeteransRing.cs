/// <summary>
/// A buff whose effects stand once its target carries the effect's number of stacks of it.
/// </summary>
public class CombatBuffVeteransRing : CombatBuff
{
    public CombatBuffVeteransRing(CombatEffectBuffVeteransRing a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Update()
    {
        CombatEffectBuffVeteransRing effect = (CombatEffectBuffVeteransRing)Effect;
        // Counts stacks of this same effect on the target. Below VeteranStacks the effects are
        // withheld.
        SetApplied(Target.GetBuffCount(effect) >= effect.VeteranStacks);
    }
}
