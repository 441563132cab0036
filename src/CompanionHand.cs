/*
 * A hideable hand holding the player's companion card, which is either equipped from deck data in
 * Init() or handed in later through Init(CompanionCard).
 */
using UnityEngine;
using System.Collections.Generic;
using Fentera.Data;

public class CompanionHand : HideableHand
{
    // public functions
    public void Init(CompanionCard a_companionCard)
    {
        base.Init();

        // Subscribes the card's listeners, equips it on the player, deals it into the companion
        // hand's hidden container over 0.5 seconds and adds it to this hand.
        a_companionCard.SubscribeEventListeners();
        Player.EquipCompanion(Player.Instance, a_companionCard);
        Card.Deal(a_companionCard, DeckManager.Instance.PlayerCompanionHand.HiddenContainer, 0.5f);
        AddCard(a_companionCard);
    }

    // CardHand inherited functions
    public override void Init()
    {
        base.Init();

        List<CardData> data = Challenge.Instance.PlayerDeckData.CompanionCardData;

        // Only the first companion entry is used. An empty list leaves the hand without a
        // companion.
        if (data.Count > 0)
        {
            CardData cardData = data[0];
            CompanionCard companion = Card.Create(cardData, Container) as CompanionCard;

            PlayerCompanion.Equip(companion);
            AddCard(companion);
        }
    }
}
