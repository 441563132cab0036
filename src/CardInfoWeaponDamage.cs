/*
 * Damage stat for equipment cards. The value is floored to an int, and the widget is hidden when
 * that value is zero.
 */
using UnityEngine;
using NodeCanvas.Framework;

public class CardInfoWeaponDamage : CardInfoStat
{
    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        base.SetCard(a_card, a_cardInfoPanel);

        // Visibility follows the floored value, so a weapon damage of 0.6 floors to 0 and the
        // widget is hidden.
        bool visible = (GetStat(a_card) != 0);
        gameObject.SetActive(visible);
    }

    public override int GetStat(Card a_card)
    {
        EquipmentCard equipmentCard = a_card as EquipmentCard;
        if (equipmentCard != null)
        {
            return Mathf.FloorToInt(equipmentCard.WeaponDamage);
        }
        return 0;
    }

    public override int? GetDefaultStat(Card a_card)
    {
        EquipmentCard equipmentCard = a_card as EquipmentCard;
        if (equipmentCard != null)
        {
            return Mathf.FloorToInt(equipmentCard.DefaultWeaponDamage);
        }
        // Non-equipment cards report a default of 0 rather than null.
        return 0;
    }
}
