//------------------------------------------------------------------------

using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Value")]
[Category("Card")]
public class ConditionTaskBBCardValue : ConditionTaskCard 
{
    [SerializeField, HideInInspector] public BBParameter<int> m_cardValue;
    
    protected override string info
    {
        get
        { 
            // The label shows "<NONE>" when the parameter is set but has no variable name, and the
            // parameter's own text otherwise.
            return "BBcard is worth " + (!m_cardValue.isNone && String.IsNullOrEmpty(m_cardValue.name) ? "<NONE>" : m_cardValue.ToString()) + " gold";
        }
    }

    /// <summary>
    /// Passes only for equipment cards whose gold value is at least the parameter. A card worth 120
    /// passes a threshold of 100 and also a threshold of 120. Any other card type fails.
    /// </summary>
    protected override bool OnCheck()
    {
        EquipmentCard card = Card as EquipmentCard;

        if (card == null)
        {
            return false;
        }
        
        return card.Value(ShopState.ShopCurrency.Gold) >= m_cardValue.value;
    }

    protected override bool OnCheckPossibility()
    {
        return true;
    }
}

//------------------------------------------------------------------------
