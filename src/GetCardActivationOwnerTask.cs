/*
 * Base for tasks that read the activation owner of the card running this graph. OnExecute finds
 * the owner card and its activation owner, then asks the subclass to turn that owner into a T. The
 * target is set to null whenever a step finds nothing, so a value from an earlier run never
 * lingers.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Fentera;

public abstract class GetCardActivationOwnerTask<T> : ActionTask where T : class
{
    /// <summary>
    /// Only called with a non-null owner.
    /// </summary>
    protected abstract T GetCardActivationOwner(ICardProcessorOwner a_cardProcessorOwner);

    [SerializeField, HideInInspector]
    public BBParameter<T> m_target = new BBParameter<T>();

    protected override string info
    {
        get
        {
            // Adds the target's name to the subclass's summary.
            return string.Format("{0} and store in {1}", base.info, m_target);
        }
    }

    protected override void OnExecute()
    {
        T result = null;

        Card ownerCard = CardProcessor.GetOwnerCard(ownerSystem);
        if (ownerCard != null)
        {
            ICardProcessorOwner owner = ownerCard.ActivationOwner;
            if (owner != null)
            {
                result = GetCardActivationOwner(owner);
            }
        }

        m_target.value = result;
        EndAction();
    }
}
