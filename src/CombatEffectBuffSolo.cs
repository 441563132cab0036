/// <summary>
/// Buff effect that creates a CombatBuffSolo; its text prefixes the child effects with "While
/// solo".
/// </summary>
public class CombatEffectBuffSolo : CombatEffectBuff
{
    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffSolo(this, a_targetController);
    }

    public override string ToString()
    {
        return "While solo : " + base.ToString();
    }
}
