/// <summary>
/// Buff effect that creates a CombatBuffConfused; its text prefixes the child effects with "While
/// confused".
/// </summary>
public class CombatEffectBuffConfused : CombatEffectBuff
{
    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffConfused(this, a_targetController);
    }

    public override string ToString()
    {
        return "While confused : " + base.ToString();
    }
}
