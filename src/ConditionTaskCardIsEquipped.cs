//------------------------------------------------------------------------
using ParadoxNotion.Design;

[Category("Card")]
[Name("Is Equipped")]
public class ConditionTaskCardIsEquipped : ConditionTaskCard 
{    
    protected override string info
    {
        get
        {
            return agentInfo + " is Equipped";
        }
    }

    /// <summary>
    /// Three card types report IsEquipped: equipment, modifier and utility cards, tested in that
    /// order. Any other card type, or a missing card, is treated as not equipped.
    /// </summary>
    protected override bool OnCheck()
    {
        Card card = Card;
        if (card == null)
        {
            return false;
        }

        if (Card is EquipmentCard)
        {
            EquipmentCard equipCard = Card as EquipmentCard;
            return equipCard.IsEquipped;
        }
        if (Card is ModifierCard)
        {
            ModifierCard modCard = Card as ModifierCard;
            return modCard.IsEquipped;
        }
        if (Card is UtilityCard)
        {
            UtilityCard utilityCard = Card as UtilityCard;
            return utilityCard.IsEquipped;
        }

        return false;
    }
}
//------------------------------------------------------------------------
