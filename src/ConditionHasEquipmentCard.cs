/*
 * Reports whether the player has equipped an item matching the configured equipment card. It
 * checks armour, artifact, helm, every ring, shield and weapon in that order, and returns true at
 * the first match. Empty slots are skipped. Items are matched by their card data Id rather than by
 * reference, so any instance of the same card counts.
 */
using System.Linq;
using UnityEngine;

public class ConditionHasEquipmentCard : Condition
{
    /// <summary>
    /// Only this card's CardData.Id is read; each equipped item's card Id is compared against it.
    /// </summary>
    [SerializeField] private EquipmentCard m_equipmentCard;

    public override bool Check()
    {
        Inventory.Data inventory = Player.Instance.InventoryData;

        if (inventory.Armour != null)
        {
            if (inventory.Armour.Card.CardData.Id == m_equipmentCard.CardData.Id)
            {
                return true;
            }
        }

        if (inventory.Artifact != null)
        {
            if (inventory.Artifact.Card.CardData.Id == m_equipmentCard.CardData.Id)
            {
                return true;
            }
        }

        if (inventory.Helm != null)
        {
            if (inventory.Helm.Card.CardData.Id == m_equipmentCard.CardData.Id)
            {
                return true;
            }
        }

        if (inventory.Rings != null)
        {
            // Any ring in the collection matching is enough, so a second identical ring changes
            // nothing.
            if (inventory.Rings.Any(r => r.Card.CardData.Id == m_equipmentCard.CardData.Id))
            {
                return true;
            }
        }

        if (inventory.Shield != null)
        {
            if (inventory.Shield.Card.CardData.Id == m_equipmentCard.CardData.Id)
            {
                return true;
            }
        }

        if (inventory.Weapon != null)
        {
            if (inventory.Weapon.Card.CardData.Id == m_equipmentCard.CardData.Id)
            {
                return true;
            }
        }

        return false;
    }
}
