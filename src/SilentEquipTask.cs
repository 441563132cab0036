/*
 * Equips the task's equipment card without a prompt, moving other cards as needed. Each step is a
 * deal whose callback starts the next. A reserved card is unreserved and the checks rerun. A card
 * that can't be equipped goes to the reserve deck. A card already equipped in the same category is
 * unequipped and reserved before the new one is equipped. The task ends when the last deal's
 * callback fires, or at once for a non-equipment or already equipped card.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;

using UnityEngine;


[Category("Card")]
[Name("Silent Equip")]
public class SilentEquipTask : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public bool m_instant;

    /// <summary>
    /// Passed to the reserve, equip and unequip deals; unreserve uses its own default timing.
    /// </summary>
    private float DealDuration
    {
        get { return m_instant ? 0f : 0.5f; }
    }

    protected override string info
    {
        get { return "Silently equip " + agentInfo + (m_instant ? "\n(Instant)" : string.Empty); }
    }
    
    protected override void OnExecute()
    {
        EquipmentCard equipCard = Card as EquipmentCard;
        if (equipCard != null && !Inventory.IsEquipped(Player.Instance.InventoryData, equipCard))
        {
            SilentEquip(equipCard);
        }
        else
        {
            EndAction();
        }
    }

    void SilentEquip(EquipmentCard a_card)
    {
        if (Inventory.IsReserved(Player.Instance.InventoryData, a_card))
        {
            Unreserve(a_card);
            return;
        }

        if (!Inventory.CanEquip(Player.Instance.InventoryData, a_card))
        {
            Reserve(a_card, OnSilentEquipComplete);
            return;
        }

        EquipmentCard existingCard = Inventory.GetEquippedCard(Player.Instance.InventoryData, a_card.EquipmentCategory);
        if (existingCard == null)
        {
            Equip(a_card);
        }
        else
        {
            UnequipExistingCard(a_card, existingCard);
        }
    }

    void Reserve(EquipmentCard a_card, System.Action a_callback)
    {
        PlayerEquipment.Reserve(a_card, DeckManager.Instance.ReserveDeck, (c,cc) => { a_callback(); }, DealDuration);
    }

    void Unreserve(EquipmentCard a_card)
    {
        // After unreserving, SilentEquip runs again and rechecks from the top with the card no
        // longer reserved.
        PlayerEquipment.Unreserve(a_card, (c, cc) => { SilentEquip(a_card); });
    }

    void Equip(EquipmentCard a_card)
    {
        PlayerEquipment.Equip(a_card, (c, cc) => { OnSilentEquipComplete(); }, DealDuration);
    }

    /// <summary>
    /// Order matters: the old card is unequipped, then reserved, and only then is the new card
    /// equipped, each step waiting for the previous deal.
    /// </summary>
    void UnequipExistingCard(EquipmentCard a_newCard, EquipmentCard a_existingCard)
    {
        System.Action<Card, CardContainer> handleExistingCardAction = (c, cc) =>
        {
            Reserve(a_existingCard, () => { OnExistingCardHandled(a_newCard); });
        };

        PlayerEquipment.Unequip(a_existingCard, false, handleExistingCardAction, DealDuration);
    }

    void OnExistingCardHandled(EquipmentCard a_newCard)
    {
        Equip(a_newCard);
    }

    void OnSilentEquipComplete()
    {
        EndAction();
    }
}
