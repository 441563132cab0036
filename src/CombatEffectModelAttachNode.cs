/*
 * Shows or hides a named attach node on the target's model when the effect applies, and sets the
 * opposite state when it reverts.
 */
using UnityEngine;


public class CombatEffectModelAttachNode : CombatEffect
{
    [SerializeField] private string m_attachNode;
    [SerializeField] private bool m_activate;

    protected override void Apply(ApplyContext a_context)
    {
        var target = a_context.Target.Targetable;
        if (target != null)
        {
            var model = ModelUtils.GetModel(target);
            // If the target, its model or the named node is missing, nothing changes and no error
            // is raised.
            if (model != null && model.HasAttachNode(m_attachNode))
            {
                model.FindAttachNode(m_attachNode).gameObject.SetActive(m_activate);
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        var target = a_context.Target.Targetable;
        if (target != null)
        {
            var model = ModelUtils.GetModel(target);
            if (model != null && model.HasAttachNode(m_attachNode))
            {
                // This writes the inverse of m_activate, not whatever active state the node had
                // before Apply.
                model.FindAttachNode(m_attachNode).gameObject.SetActive(!m_activate);
            }
        }
    }

    public override string ToString()
    {
        // The effect describes itself with an empty string.
        return string.Empty;
    }
}
