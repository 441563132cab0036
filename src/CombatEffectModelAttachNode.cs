using UnityEngine;


/// <summary>
/// Apply lowers CanReanimate and Revert raises it by the same step. Each Apply needs exactly one
/// Revert to restore the count.
/// </summary>
public class CombatEffectModelAttachNode : CombatEffect
{
    [SerializeField] private string m_attachNode;
    [SerializeField] private bool m_activate;

    protected override void Apply(ApplyContext a_context)
    {
        var target = a_context.Target.Targetable;
        if (target != null)
        {
            var destroyable = target.GetComponent<Destroyable>();
            if (destroyable != null)
            {
                --destroyable.CanReanimate;
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        var target = a_context.Target.Targetable;
        if (target != null)
        {
            var destroyable = target.GetComponent<Destroyable>();
            if (destroyable != null)
            {
                ++destroyable.CanReanimate;
            }
        }
    }

    public override string ToString()
    {
        return string.Empty;
    }
}
