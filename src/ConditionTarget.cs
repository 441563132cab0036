/*
 * Passes when the context resolves to a game object. With m_checkIfPlayer set, that object must
 * also be the PlayerController instance's own game object.
 */
using UnityEngine;

[TaxonomyDescription("Checks For If Target Has Been Set In Behaviour Tree")]
public class ConditionTarget : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private bool m_checkIfPlayer;

    public override bool Check()
    {
        GameObject target = BehaviourUtils.GetContext(this, m_context);
        if (object.ReferenceEquals(target, null))
        {
            return false;
        }

        if (m_checkIfPlayer)
        {
            PlayerController playerController = PlayerController.Instance;
            if(object.ReferenceEquals(playerController, null))
            {
                return false;
            }

            // Reference comparison, so any other object in the player's hierarchy does not count.
            return object.ReferenceEquals(target, playerController.gameObject);
        }

        return true;
    }
}
