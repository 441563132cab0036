using Fentera;
using NodeCanvas.Framework;
using System;
using UnityEngine;
using Agent = NodeCanvas.Framework.Agent;

/// <summary>
/// Utility for managing EquipmentCards and their integration with the Player's Inventory
/// </summary>
public class PlayerEquipment
{
    /// <summary>
    /// Equips the specified EquipmentCard, deals it to the inventory and executes the callback on arrival
    /// </summary>
    public static void Equip(EquipmentCard a_card, Action<Card, CardContainer> a_callback = null, float a_duration = 0.5f)
    {
        Equip(a_card, DeckManager.Instance.InventoryContainer, a_callback, a_duration);
    }

    /// <summary>
    /// Equips the specified EquipmentCard and deals it to the specified CardContainer (none: the card stays where it is)
    /// </summary>
    public static void Equip(EquipmentCard a_card, CardContainer a_container, Action<Card, CardContainer> a_callback, float a_duration = 0.5f)
    {
        Inventory.Data inventoryData = Player.Instance.InventoryData;
        if (!Inventory.IsReserved(inventoryData, a_card) && !Inventory.IsEquipped(inventoryData, a_card))
        {
            a_card.SubscribeInventoryEventListeners();
        }
        Inventory.Equip(inventoryData, a_card);
        a_card.SubscribeEventListeners();
        MetaModifier.Subscribe(a_card);

        if (a_container != null && a_card.Container != a_container)
        {
            Card.Deal(a_card, a_container, a_duration, (c, cc) => OnEquipArrived(c as EquipmentCard, cc, a_callback));
        }
        else
        {
            OnEquipArrived(a_card, a_container, a_callback);
        }
    }

    private static void OnEquipArrived(EquipmentCard a_card, CardContainer a_container, Action<Card, CardContainer> a_callback)
    {
        EventManager.Trigger<CardEventOnEquipmentCardEquipped>(Agent.Make(a_card), c =>
            EventManager.Trigger<SimpleEventOnEquipmentCardEquipped>(Agent.Make(a_card), s => OnComplete(a_card, a_container, a_callback)));
    }

    /// <summary>
    /// Unequips the specified EquipmentCard, leaving it where it is
    /// </summary>
    /// <param name="a_equipReplacement">Equip the best replacement from the reserve in its place</param>
    public static void Unequip(EquipmentCard a_card, bool a_equipReplacement, Action<Card, CardContainer> a_callback = null, float a_duration = 0.5f)
    {
        Unequip(a_card, null, a_equipReplacement, a_callback, a_duration);
    }

    /// <summary>
    /// Unequips the specified EquipmentCard and sends it to the specified CardContainer
    /// </summary>
    /// <param name="a_equipReplacement">Equip the best replacement from the reserve in its place</param>
    public static void Unequip(EquipmentCard a_card, CardContainer a_targetContainer, bool a_equipReplacement, Action<Card, CardContainer> a_callback, float a_duration = 0.5f)
    {
        Inventory.Data inventoryData = Player.Instance.InventoryData;
        if (!Inventory.IsEquipped(inventoryData, a_card))
        {
            Debug.LogError("Attempting to unequip equipment that is not currently equipped");
            OnComplete(a_card, a_targetContainer, a_callback);
            return;
        }

        Inventory.Unequip(inventoryData, a_card);
        a_card.UnsubscribeEventListeners();
        a_card.UnsubscribeInventoryEventListeners();
        MetaModifier.Unsubscribe(a_card);

        EventManager.Trigger<CardEventOnEquipmentCardUnequipped>(Agent.Make(a_card), c =>
            EventManager.Trigger<SimpleEventOnEquipmentCardUnequipped>(Agent.Make(a_card), s =>
                OnUnequipped(a_card, a_targetContainer, a_equipReplacement, a_callback, a_duration)));
    }

    private static void OnUnequipped(EquipmentCard a_card, CardContainer a_targetContainer, bool a_equipReplacement, Action<Card, CardContainer> a_callback, float a_duration)
    {
        EquipmentCard replacement = a_equipReplacement ? Inventory.GetBestReplacement(Player.Instance.InventoryData, a_card.EquipmentCategory) : null;
        if (replacement != null)
        {
            Unreserve(replacement, (c, cc) => Equip(replacement, (rc, rcc) => MoveTo(a_card, a_targetContainer, a_callback, a_duration), a_duration));
        }
        else
        {
            MoveTo(a_card, a_targetContainer, a_callback, a_duration);
        }
    }

    /// <summary>
    /// Adds the specified EquipmentCard to the reserve, leaving it where it is
    /// </summary>
    public static void Reserve(EquipmentCard a_card, Action<Card, CardContainer> a_callback)
    {
        Reserve(a_card, null, a_callback);
    }

    /// <summary>
    /// Adds the specified EquipmentCard to the reserve and deals it to the specified CardContainer
    /// </summary>
    public static void Reserve(EquipmentCard a_card, CardContainer a_container, Action<Card, CardContainer> a_callback = null, float a_duration = 0.5f)
    {
        Inventory.Data inventoryData = Player.Instance.InventoryData;
        if (!Inventory.IsReserved(inventoryData, a_card) && !Inventory.IsEquipped(inventoryData, a_card))
        {
            a_card.SubscribeInventoryEventListeners();
        }
        Inventory.Reserve(inventoryData, a_card);

        if (a_container != null && a_card.Container != a_container)
        {
            Card.Deal(a_card, a_container, a_duration, (c, cc) => OnComplete(a_card, cc, a_callback));
        }
        else
        {
            OnComplete(a_card, a_container, a_callback);
        }
    }

    /// <summary>
    /// Removes the specified EquipmentCard from the reserve, leaving it where it is
    /// </summary>
    public static void Unreserve(EquipmentCard a_card, Action<Card, CardContainer> a_callback = null)
    {
        Unreserve(a_card, null, a_callback);
    }

    /// <summary>
    /// Removes the specified EquipmentCard from the reserve and sends it to the specified CardContainer
    /// </summary>
    public static void Unreserve(EquipmentCard a_card, CardContainer a_targetContainer, Action<Card, CardContainer> a_callback)
    {
        Inventory.Data inventoryData = Player.Instance.InventoryData;
        Inventory.Unreserve(inventoryData, a_card);
        if (!Inventory.IsEquipped(inventoryData, a_card))
        {
            a_card.UnsubscribeInventoryEventListeners();
        }
        MoveTo(a_card, a_targetContainer, a_callback, 0.5f);
    }

    /// <summary>
    /// Equips the specified EquipmentCard in place of the one of its category, which goes to the reserve
    /// </summary>
    public static void SwapEquip(EquipmentCard a_card, CardContainer a_container, Action<Card, CardContainer> a_callback, float a_duration = 0.5f)
    {
        if (Inventory.IsReserved(Player.Instance.InventoryData, a_card))
        {
            Unreserve(a_card, (c, cc) => SwapEquip(a_card, a_container, a_callback, a_duration));
            return;
        }

        EquipmentCard existingCard = Inventory.GetEquippedCard(Player.Instance.InventoryData, a_card.EquipmentCategory);
        if (existingCard != null && existingCard != a_card)
        {
            Unequip(existingCard, false, (c, cc) =>
                Reserve(existingCard, DeckManager.Instance.ReserveDeck, (rc, rcc) => Equip(a_card, a_container, a_callback, a_duration), a_duration), a_duration);
        }
        else
        {
            Equip(a_card, a_container, a_callback, a_duration);
        }
    }

    private static void MoveTo(Card a_card, CardContainer a_targetContainer, Action<Card, CardContainer> a_callback, float a_duration)
    {
        if (a_targetContainer == null)
        {
            OnComplete(a_card, null, a_callback);
        }
        else if (DeckManager.Instance.IsDiscardContainer(a_targetContainer))
        {
            Card.Discard(a_card, a_targetContainer, a_callback);
        }
        else
        {
            Card.Deal(a_card, a_targetContainer, a_duration, a_callback);
        }
    }

    private static void OnComplete(Card a_card, CardContainer a_container, Action<Card, CardContainer> a_callback)
    {
        if (a_callback != null)
        {
            a_callback(a_card, a_container);
        }
    }
}
