/*
 * Checks whether the ProtectionAttachment under a named attach node on the context controller's
 * model is in the configured state. It fails when the controller, model, node or attachment is
 * missing.
 */
using UnityEngine;

[TaxonomyDescription("Conditional On Specified Attachment At Hard Point")]
public class ConditionProtectionAttachment : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private string m_attachNode;
    [SerializeField] private ProtectionAttachment.State m_state;

    public override bool Check()
    {
        Controller controller = BehaviourUtils.GetContextController(this, m_context);
        if (object.ReferenceEquals(controller, null))
        {
            return false;
        }

        if (object.ReferenceEquals(controller.Model, null))
        {
            return false;
        }

        Transform hardpoint = controller.Model.FindAttachNode(m_attachNode);
        if (object.ReferenceEquals(hardpoint, null))
        {
            return false;
        }

        ProtectionAttachment pa = null;
        // Only direct children of the hardpoint are searched; the first child carrying a
        // ProtectionAttachment is the one compared, and any later ones are ignored.
        foreach (Transform t in hardpoint)
        {
            pa = t.GetComponent<ProtectionAttachment>();
            if (pa != null)
            {
                break;
            }
        }

        if (pa == null)
        {
            return false;
        }

        return pa.CurrentState == m_state;
    }
}
