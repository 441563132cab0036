using System.Collections.Generic;
using Fentera.Data;

// Whoever holds the player's built decks (the challenge): told when a card goes into or out of a deck, and
// asked which cards count as hard mode.
public interface IPlayerDeckDataOwner
{
    PlayerDeckData PlayerDeckData { get; }

    bool IsHardModeCard(CardData a_cardData);

    /// <summary>
    /// Both callbacks pass the card and the deck's list, so the owner can react to each deck.
    /// </summary>
    void OnCardDataAddedToDeck(CardData a_cardData, List<CardData> a_cardDataList);

    void OnCardDataRemovedFromDeck(CardData a_cardData, List<CardData> a_cardDataList);
}
