/// <summary>
/// A buff whose effects stand while its target is confused (fighting for the other team).
/// </summary>
public class CombatBuffConfused : CombatBuff
{
    public CombatBuffConfused(CombatEffectBuffConfused a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Update()
    {
        Targetable targetable = Target.Targetable;
        // Confusion is read as the team differing from the initial one. A target without a
        // Targetable is never confused.
        SetApplied(targetable != null && targetable.Team != targetable.InitialTeam);
    }
}
