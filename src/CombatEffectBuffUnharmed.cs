/// <summary>
/// Buff effect that creates a CombatBuffUnharmed; its text prefixes the child effects with "Until
/// harmed".
/// </summary>
public class CombatEffectBuffUnharmed : CombatEffectBuff
{
    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffUnharmed(this, a_targetController);
    }

    public override string ToString()
    {
        return "Until harmed : " + base.ToString();
    }
}
