/*
 * Passes when the agent card source yields at least one card of the chosen type that also
 * satisfies an optional nested card condition. OnCheck hands CheckCard to GetCardSource.GetCard as
 * a filter, and any card returned means success.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Card")]
[Name("Source has Any Cards")]
public class ConditionTaskSourceHasCard : ConditionTask<GetCardSource>
{
    [SerializeField, HideInInspector]
    public ConditionTaskCard m_cardConditionTask;

    [SerializeField, HideInInspector]
    public BBParameter<CardType> m_cardType = new BBParameter<CardType>();

    //-----------------------------------------------------------------------

    protected override string info
    {
        get {
            return string.Format("{0} has any {1} cards\n{2}", agentInfo, m_cardType, m_cardConditionTask);
        }
    }

    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        GetCardSource source = agentObject;
        // With no source the check fails.
        if (source != null)
        {
            Card card = GetCardSource.GetCard(source, m_cardType.value, CheckCard, false);
            if (card != null)
                return true;
        }

        return false;
    }

    //-----------------------------------------------------------------------

    private bool CheckCard(Card a_card)
    {
        // Each candidate is wrapped in a new CardLink and made the agent of the nested condition,
        // using this task's blackboards; with no nested condition, every card of the type is
        // accepted.
        return (m_cardConditionTask == null || m_cardConditionTask.CheckCondition(Agent.Make(new CardLink(a_card)), blackboard, nestedBlackboards));
    }
}
