/// <summary>
/// A buff whose effects stand while its target is in the disabling state of its effect (stunned, prone...).
/// </summary>
public class CombatBuffDisabled : CombatBuff
{
    public CombatBuffDisabled(CombatEffectBuffDisabled a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Update()
    {
        // The state is checked afresh each Update, so the effects follow it as it comes and goes.
        SetApplied(IsDisabled(((CombatEffectBuffDisabled)Effect).State));
    }

    private bool IsDisabled(DisabledState a_state)
    {
        switch (a_state)
        {
        case DisabledState.Stunned:
            return Target.IsStunned(0.0f);
        case DisabledState.Prone:
            return Target.IsProne(0.0f);
        case DisabledState.Frozen:
            return Target.IsFrozen(0.0f);
        case DisabledState.Exhausted:
            return Target.IsExhausted(0.0f);
        case DisabledState.Snared:
            return Target.IsSnared(0.0f);
        default:
            // A state not listed here never applies the effects.
            return false;
        }
    }
}
