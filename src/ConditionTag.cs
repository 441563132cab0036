/*
 * Caches the owning action's actor controller in Start, then passes while GetTagTime for m_tag
 * returns a non-null value.
 */
using UnityEngine;

[TaxonomyDescription("Checks For Effect Tag On Context's Controller")]
public class ConditionTag : Condition
{
    [SerializeField] private string m_tag;

    private Controller m_controller;

    protected override void Start()
    {
        base.Start();

        // Requires Owner to be a Fentera.Action; the controller is read once, so a later change of
        // controller is not seen.
        m_controller = (Owner as Fentera.Action).ActorController;
    }

    public override bool Check()
    {
        if (object.ReferenceEquals(m_controller, null))
        {
            return false;
        }

        return m_controller.GetTagTime(m_tag) != null;
    }
}
