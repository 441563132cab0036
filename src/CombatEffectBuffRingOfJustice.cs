/// <summary>
/// Buff effect that creates a CombatBuffRingOfJustice; its text prefixes the child effects with
/// "While (Ring of Justice)".
/// </summary>
public class CombatEffectBuffRingOfJustice : CombatEffectBuff
{
    protected override CombatBuff CreateBuff(Controller a_targetController)
    {
        return new CombatBuffRingOfJustice(this, a_targetController);
    }

    public override string ToString()
    {
        return "While (Ring of Justice) : " + base.ToString();
    }
}
