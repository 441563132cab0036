/// <summary>
/// A buff whose effects stand while its target is the only living one of its team in the fight.
/// </summary>
public class CombatBuffSolo : CombatBuff
{
    public CombatBuffSolo(CombatEffectBuffSolo a_effect, Controller a_target) : base(a_effect, a_target)
    {
    }

    protected override bool ApplyOnActivate { get { return false; } }

    public override void Update()
    {
        Targetable targetable = Target.Targetable;
        CombatManager combatManager = CombatManager.Instance;
        if (targetable == null || combatManager == null)
            return;

        int allies = 0;
        foreach (Targetable other in combatManager.Targets)
        {
            // Team members without a Destroyable do not count as living allies.
            if (other != targetable && other.Team == targetable.Team && other.Destroyable != null && !other.Destroyable.IsDead)
                ++allies;
        }
        // The target's own death is not checked here.
        SetApplied(allies == 0);
    }
}
