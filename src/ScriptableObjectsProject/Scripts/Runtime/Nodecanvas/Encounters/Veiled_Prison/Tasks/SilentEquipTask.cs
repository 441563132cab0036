using ParadoxNotion.Design;
using NodeCanvas.Framework;

using UnityEngine;


[Category("Card")]
[Name("Silent Equip")]
public class SilentEquipTask : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public bool m_instant;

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
        if (equipCard != null && !Player.Instance.InventoryData.IsEquipped(equipCard))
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
        if (Player.Instance.InventoryData.IsReserved(a_card))
        {
            Unreserve(a_card);
            return;
        }

        if (!Player.Instance.InventoryData.CanEquip(a_card))
        {
            Reserve(a_card, OnSilentEquipComplete);
            return;
        }

        EquipmentCard existingCard = Player.Instance.InventoryData.GetEquippedCard(a_card.EquipmentCategory);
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
        PlayerEquipment.Unreserve(a_card, (c, cc) => { SilentEquip(a_card); });
    }

    void Equip(EquipmentCard a_card)
    {
        PlayerEquipment.Equip(a_card, (c, cc) => { OnSilentEquipComplete(); }, DealDuration);
    }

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
