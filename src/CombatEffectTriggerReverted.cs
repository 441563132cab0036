/// <summary>
/// Fires on revert, using this trigger's own Container and Source transform.
/// </summary>
public class CombatEffectTriggerReverted : CombatEffectTrigger
{
    protected override void Revert(CombatEffect.RevertContext a_context)
    {
        Trigger(Container, a_context.Target.Targetable, Source.transform);
    }
}
