using Fentera;
using NodeCanvas.Framework;
using System;
using UnityEngine;
using Agent = NodeCanvas.Framework.Agent;

/// <summary>
/// Utility for managing CompanionCards and their integration with Player classes
/// </summary>
public class PlayerCompanion
{
    /// <summary>
    /// Equips the specified CompanionCard and executes the callback on arrival
    /// </summary>
    /// <param name="a_card"></param>
    /// <param name="a_callback">OnArrived callback</param>
    public static void Equip(CompanionCard a_card, Action<Card, CardContainer> a_callback = null, float a_duration=0.5f)
    {
        // Listeners and the player's companion are set before the card moves, so the equip state
        // holds while the deal plays.
        Debug.Log("Equipping Companion" + a_card.name, a_card);
        a_card.SubscribeEventListeners();
        Player.EquipCompanion(Player.Instance, a_card);
        // A card already in the companion hand skips the deal, but the callback still waits for
        // the equipped event.
        if (a_card.Container != DeckManager.Instance.PlayerCompanionHand.Container)
        {
            Card.Deal(a_card, DeckManager.Instance.PlayerCompanionHand.Container, a_duration,

                (c, cc) =>
                {
                    OnEquipCardArrived(c, cc, a_callback);
                }
            );
        }
        else
        {
            // card is already there, execute callback directly
            OnEquipCardArrived(a_card, DeckManager.Instance.PlayerCompanionHand.Container, a_callback);
        }
    }

    /// <summary>
    /// The caller's callback runs only after the CardEventOnCompanionCardEquipped handlers finish.
    /// It receives the card carried by the event agent.
    /// </summary>
    private static void OnEquipCardArrived(Card a_card, CardContainer a_container, Action<Card, CardContainer> a_callback)
    {
        EventManager.Trigger<CardEventOnCompanionCardEquipped>(Agent.Make(a_card), c =>
        {
            OnEquipComplete(c.Component as Card, a_container, a_callback);
        });
    }

    private static void OnEquipComplete(Card a_card, CardContainer a_container, Action<Card, CardContainer> a_callback)
    {
        if (a_callback != null)
        {
            a_callback(a_card, a_container);
        }
    }

    /// <summary>
    /// Unequips the specified CompanionCard, and sends it to the current Player.CompanionDeck
    /// </summary>
    /// <param name="a_card"></param>
    /// <param name="a_callback">OnArrived callback</param>
    public static void Unequip(CompanionCard a_card, Action<Card, CardContainer> a_callback)
    {
        Unequip(a_card, DeckManager.Instance.CompanionDeck, a_callback);
    }

    /// <summary>
    /// Unequips the specified CompanionCard, and sends it to the specified CardContainer
    /// </summary>
    /// <param name="a_card"></param>
    /// <param name="a_targetContainer">If specified, sends the companion to the specified CardContainer</param>
    /// <param name="a_callback">OnArrived callback</param>
    public static void Unequip(CompanionCard a_card, CardContainer a_targetContainer, Action<Card, CardContainer> a_callback)
    {
        // Unequipping a card that is not equipped still runs the callback, so the caller's
        // sequence continues.
        if (a_card.IsEquipped)
        {
            Debug.Log("Unequipping Companion" + a_card.name, a_card);
            a_card.UnsubscribeEventListeners();
            Player.UnequipCompanion(Player.Instance);            
            EventManager.Trigger<CardEventOnCompanionCardUnequipped>(Agent.Make(a_card), c =>
            {
                OnUnequipped(c.Component as CompanionCard, a_targetContainer, a_callback);
            });
        }
        else
        {
            Debug.LogError("Attempting to unequip a companion that is not currently equipped");
            if (a_callback != null)
            {
                a_callback(a_card, a_targetContainer);
            }
        }
    }

    private static void OnUnequipped(CompanionCard a_card, CardContainer a_targetContainer, Action<Card, CardContainer> a_callback)
    {
        // With no target container, the card stays where it is and the callback gets a null
        // container.
        if (a_targetContainer != null)
        {
            // Discard containers go through Card.Discard rather than a deal.
            if (DeckManager.Instance.IsDiscardContainer(a_targetContainer))
            {
                Card.Discard(a_card, a_targetContainer, a_callback);
            }
            else
            {
                Card.Deal(a_card, a_targetContainer, a_callback);
            }
        }
        else
        {
            if (a_callback != null)
            {
                a_callback(a_card, null);
            }

        }
    }
}
