/*
 * Supplies defence values to CardInfoStat, rounding the current and default defence down to whole
 * numbers, so 2.7 shows as 2; other card types report 0 for both.
 */
using UnityEngine;

public class CardInfoDefence : CardInfoStat
{
    public override int GetStat(Card a_card)
    {
        var equipmentCard = a_card as EquipmentCard;
        if (equipmentCard != null)
        {
            return Mathf.FloorToInt(equipmentCard.DefenceValue);
        }
        return 0;
    }
    public override int? GetDefaultStat(Card a_card)
    {
        var equipmentCard = a_card as EquipmentCard;
        if (equipmentCard != null)
        {
            return Mathf.FloorToInt(equipmentCard.DefaultDefenceValue);
        }
        return 0;
    }
}
