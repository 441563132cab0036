/*
 * Equips and unequips modifier cards on the player as chains of callbacks. Equipping registers the
 * card's listeners, its meta-modifier subscription and the player's modifier data at once. It then
 * moves the card to the inventory container if it is elsewhere, fires a card equip event and then
 * a simple equip event, and finally invokes the caller's callback. Unequipping runs in the
 * opposite order: both unequip events fire first, and only then are the listeners, subscription
 * and data removed and the card dealt, discarded or left where it is.
 */
using System;
using Fentera;
using UnityEngine;

public class PlayerModifiers
{
    public static void Equip(ModifierCard a_card, Action<Card, CardContainer> a_callback = null)
    {
        Debug.Log("Equipping Modifier" + a_card.name, a_card);
        a_card.SubscribeEventListeners();
        
        MetaModifier.Subscribe(a_card);
        Modifiers.Add(Player.Instance.ModifiersData, a_card);

        if (a_card.Container != DeckManager.Instance.InventoryContainer)
        {
            // The equip events wait until the deal finishes, because the deal's completion
            // callback starts the chain.
            Card.Deal(a_card, DeckManager.Instance.InventoryContainer, (c, cc) => OnEquipArrived(c, cc, a_callback));
        }
        else
        {
            OnEquipArrived(a_card, DeckManager.Instance.InventoryContainer, a_callback);
        }
    }

    private static void OnEquipArrived(Card a_card, CardContainer a_container, Action<Card, CardContainer> a_callback)
    {
        // Each event's completion callback starts the next step, so the card event, then the
        // simple event, then the caller's callback run in that order.
        EventManager.Trigger<CardEventOnModifierCardEquipped>(NodeCanvas.Framework.Agent.Make(a_card), c => OnEquipTriggerSimpleEvent(c.Component as Card, a_container, a_callback));
    }

    private static void OnEquipTriggerSimpleEvent(Card a_card, CardContainer a_container, Action<Card, CardContainer> a_callback)
    {
        EventManager.Trigger<SimpleEventOnModifierCardEquipped>(NodeCanvas.Framework.Agent.Make(a_card), c => OnEquipComplete(c.Component as Card, a_container, a_callback));
    }

    private static void OnEquipComplete(Card a_card, CardContainer a_container, Action<Card, CardContainer> a_callback)
    {
        if (a_callback != null)
        {
            a_callback.Invoke(a_card, a_container);
        }
    }

    public static void Unequip(ModifierCard a_card, Action<Card, CardContainer> a_callback)
    {
        Unequip(a_card, null, a_callback);
    }

    public static void Unequip(ModifierCard a_card, CardContainer a_targetContainer, Action<Card, CardContainer> a_callback)
    {
        Debug.Log("Unequipping Modifier" + a_card.name, a_card);
        // The card stays subscribed while the unequip events run, so its listeners can still react
        // to them before OnUnequipped removes them.
        EventManager.Trigger<CardEventOnModifierCardUnequipped>(NodeCanvas.Framework.Agent.Make(a_card), c => OnUnequipTriggerSimpleEvent(c.Component as ModifierCard, a_targetContainer, a_callback));
    }

    private static void OnUnequipTriggerSimpleEvent(Card a_card, CardContainer a_container, Action<Card, CardContainer> a_callback)
    {
        EventManager.Trigger<SimpleEventOnModifierCardUnequipped>(NodeCanvas.Framework.Agent.Make(a_card), c => OnUnequipped(c.Component as ModifierCard, a_container, a_callback));
    }

    private static void OnUnequipped(ModifierCard a_card, CardContainer a_targetContainer, Action<Card, CardContainer> a_callback)
    {
        a_card.UnsubscribeEventListeners();
        
        MetaModifier.Unsubscribe(a_card);
        Modifiers.Remove(Player.Instance.ModifiersData, a_card);

        // With no target container the card is not moved and the callback receives a null
        // container; a discard container goes through Card.Discard instead of Card.Deal.
        if (a_targetContainer != null)
        {
            if(DeckManager.Instance.IsDiscardContainer(a_targetContainer))
                Card.Discard(a_card, a_targetContainer, a_callback);
            else Card.Deal(a_card, a_targetContainer, a_callback);
        }
        else if (a_callback != null)
        {
            a_callback.Invoke(a_card, null);
        }
    }
}
