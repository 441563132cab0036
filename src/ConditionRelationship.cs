/*
 * Tests whether the relationship from one context targetable to a second matches any configured
 * relationship flag. The second is resolved relative to the first. For Target it is the first's AI
 * controller's current target; for any other context it is looked up from the first's game object.
 */
using UnityEngine;

[TaxonomyDescription("Conditional Relationship Between Context And Contexts' Context")]
public class ConditionRelationship : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    /// <summary>
    /// Hidden from the inspector; read and written through the Relationships property.
    /// </summary>
    [SerializeField, HideInInspector] private RelationshipType m_relationships;
    [SerializeField] private BehaviourUtils.Context m_contextsContext = BehaviourUtils.Context.Target;

    public RelationshipType Relationships
    {
        get { return m_relationships; }
        set { m_relationships = value; }
    }

    public override bool Check()
    {
        Targetable targetable = BehaviourUtils.GetContextTargetable(this, m_context);
        if (object.ReferenceEquals(targetable, null))
        {
            return false;
        }

        Targetable other;

        if (m_contextsContext == BehaviourUtils.Context.Target)
        {
            AIController aic = targetable.AIController;
            if (!object.ReferenceEquals(aic, null))
            {
                other = aic.Target;
            }
            else
            {
                other = null;
            }
        }
        else
        {
            other = BehaviourUtils.GetContextTargetable(targetable.gameObject, m_contextsContext);
        }

        if (object.ReferenceEquals(other, null)) return false;

        RelationshipType relationship = targetable.GetRelationship(other);
        // Any shared bit passes, so an empty mask never passes.
        return (relationship & m_relationships) != 0;
    }
}
