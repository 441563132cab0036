//------------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Chance Type")]
[Category("Card")]
public class ConditionTaskCardChanceType : ConditionTaskCard 
{
    [SerializeField, HideInInspector] public BBParameter<ChanceType> m_chanceType;
    
    protected override string info
    {
        get
        {
            return "chance type is " + m_chanceType.value;
        }
    }

    /// <summary>
    /// Only chance cards can pass, and their ChanceType must equal the parameter exactly. Any other
    /// card type, or an agent that resolves to no card, gives false.
    /// </summary>
    protected override bool OnCheck()
    {
        ChanceCard chanceCard = Card as ChanceCard;
        if (chanceCard == null)
        {
            return false;
        }

        return chanceCard.ChanceType == m_chanceType.value;
    }
}
//------------------------------------------------------------------------------
