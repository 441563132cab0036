/// <summary>
/// Buff effect that creates a CombatBuffHealthy; its text prefixes the child effects with "While
/// full health".
/// </summary>
public class CombatEffectBuffHealthy : CombatEffectBuff
{
    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffHealthy(this, a_targetController);
    }

    public override string ToString()
    {
        return "While full health : " + base.ToString();
    }
}
