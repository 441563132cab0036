//------------------------------------------------------------------------
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Companion Type")]
[Category("Companions")]
public class ConditionTaskCardCompanion : ConditionTaskCard
{
    /// <summary>
    /// Values start at 1, so Any is 1, CompanionType is 2 and Specific is 3. A stored 0 matches no
    /// case: it gives an empty label and a type check that passes.
    /// </summary>
    public enum CONDITION_TYPE
    {
        Any = 1,
        CompanionType,
        Specific
    }
    
    /// <summary>
    /// Defaults to Any, which accepts every companion card.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<CONDITION_TYPE> m_conditionType = new BBParameter<CONDITION_TYPE>(CONDITION_TYPE.Any);
    /// <summary>
    /// Read only when the condition type is CompanionType.
    /// </summary>
    [SerializeField, HideInInspector] public CompanionType m_companionType;
    /// <summary>
    /// Read only when the condition type is Specific. Entries are matched by the CardData.Id of
    /// each resolved card.
    /// </summary>
    [SerializeField, HideInInspector] public CardLink[] m_cardPrefabs;
    
    public enum CompanionStateType
    {
        Enabled,
        Disabled,
    }
    /// <summary>
    /// Consulted only when m_checkOutOfAction is true. Enabled requires a card that is not
    /// Disabled, and Disabled requires one that is.
    /// </summary>
    [SerializeField, HideInInspector] public CompanionStateType m_companionState;
    /// <summary>
    /// Defaults to true, so the enabled or disabled state is checked unless this is turned off.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<bool> m_checkOutOfAction = new BBParameter<bool>(true);

    public BBParameter<CONDITION_TYPE> ConditionType { get { return m_conditionType; } }
    public CompanionType CompanionType { get { return m_companionType; } }
    public CardLink[] CardPrefabs { get { return m_cardPrefabs; } }

    /// <summary>
    /// Virtual so that subclasses can change the name shown in the label. The base returns
    /// agentInfo.
    /// </summary>
    protected virtual string CompanionAgentInfo 
    { 
        get 
        { 
            return agentInfo; 
        } 
    }
    
    public override int Visibility
    {
        get
        {
            return 1;
        }
    }
    
    /// <summary>
    /// With the default settings the label reads "&lt;agent&gt; is ANY Companion", followed by a
    /// second line "&lt;agent&gt; is Enabled".
    /// </summary>
    protected override string info
    {
        get
        {
            string infoString = CompanionAgentInfo + " is " + GetConditionsString();
            if (m_checkOutOfAction.value)
            {
                infoString += "\n" + CompanionAgentInfo + " is " + m_companionState;
            }
            return infoString;
        }
    }

    protected override bool OnCheck()
    {
        return CheckCompanionCard(Card as CompanionCard);
    }

    /// <summary>
    /// For Specific, the ids of resolved entries are joined with " or ", so two resolved entries
    /// give "A or B". An unassigned or empty array gives "None".
    /// </summary>
    private string GetConditionsString()
    {
        string conditionString = string.Empty;

        switch (m_conditionType.value)
        {
            case CONDITION_TYPE.Any:
                conditionString = "ANY Companion";
                break;
            case CONDITION_TYPE.CompanionType:
                conditionString = m_companionType.ToString();
                break;
            case CONDITION_TYPE.Specific:
                if (m_cardPrefabs != null && m_cardPrefabs.Length > 0)
                {
                    for (int i = 0; i < m_cardPrefabs.Length; i++)
                    {
                        Card card = m_cardPrefabs[i].Resolve();
                        if (card != null)
                        {
                            if (i > 0)
                            {
                                conditionString = conditionString + " or ";
                            }
                            conditionString = conditionString + card.CardData.Id;
                        }
                    }
                }
                else
                {
                 	conditionString = "None";
                }
                break;
        }

        return conditionString;
    }

    /// <summary>
    /// Checks in order that the card is a companion card, that it passes the type test, and then,
    /// if state checking is on, that it is in the required enabled or disabled state. It is
    /// protected so that subclasses can run the same test on a card they supply.
    /// </summary>
    protected bool CheckCompanionCard(CompanionCard a_card)
    {
        if (a_card == null)
        {
            return false;
        }
        if (!CheckCompanionType(a_card))
        {
            return false;
        }

        // check out of action (enabled/disabled) status
        if (m_checkOutOfAction.value)
        {
            if (m_companionState == CompanionStateType.Enabled && a_card.Disabled)
            {
                return false;
            }
            else if (m_companionState == CompanionStateType.Disabled && !a_card.Disabled)
            {
                return false;
            }
        }

        // passed all checks
        return true;
    }

    /// <summary>
    /// Specific passes when any resolved entry shares the card's id, and a null or empty array
    /// fails. The final return is reached only for values outside the enum's cases.
    /// </summary>
    private bool CheckCompanionType(CompanionCard a_card)
    {
        switch(m_conditionType.value)
        {
            case CONDITION_TYPE.Any:
                return true;
            case CONDITION_TYPE.CompanionType:
                return a_card.ContainsCompanionType(m_companionType);
            case CONDITION_TYPE.Specific:

                // if the card is not in the list then return false
                if (m_cardPrefabs != null)
                {
                    for (int i = 0; i < m_cardPrefabs.Length; i++)
                    {
                        Card card = m_cardPrefabs[i].Resolve();
                        if (card != null && card.CardData.Id == a_card.CardData.Id)
                        {
                            return true;
                        }
                    }
                }
                return false;
        }

        return true;
    }
}
//------------------------------------------------------------------------
