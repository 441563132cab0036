/// <summary>
/// Buff effect that creates a CombatBuffAlive on the target; its text prefixes the child effects
/// with "While alive".
/// </summary>
public class CombatEffectBuffAlive : CombatEffectBuff
{
    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffAlive(this, a_targetController);
    }

    public override string ToString()
    {
        return "While alive : " + base.ToString();
    }
}
