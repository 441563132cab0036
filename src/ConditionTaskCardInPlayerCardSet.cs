/*
 * Checks whether a card with the agent card's id is in the player's deck set, loadout set, or
 * either, as chosen by m_location. With All, the deck is checked first and a hit there returns at
 * once, before the loadout is examined. With no agent card or no Player.Instance, the check fails.
 */
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Is In CardSet")]
[Category("Card")]
public class ConditionTaskCardInPlayerCardSet : ConditionTaskCard 
{
    /// <summary>
    /// All covers both sets. The label names only Deck and Loadout, leaving "any player" for All.
    /// </summary>
    public enum LocationType
    {
        All,
        Deck,
        Loadout
    }

    [SerializeField, HideInInspector] public LocationType m_location = LocationType.All;

    protected override string info
    {
        get 
        {
            string locationText = "any player";

            switch (m_location)
            {
                case LocationType.Deck:
                    locationText = "player deck";
                    break;
                case LocationType.Loadout:
                    locationText = "player loadout";
                    break;
            }

            return string.Format("{0} is in {1} cardset", agentInfo, locationText);
        }
    }

    protected override bool OnCheck()
    {
        Card card = Card;
        if (card != null)
        {
            Player player = Player.Instance;
            if (player != null)
            {
                // check deck
                if (m_location == LocationType.Deck || m_location == LocationType.All)
                {
                    if (CheckCardSet(Player.Instance.DeckCardSet, card))
                    {
                        return true;
                    }
                }
            
                // check loadout
                if (m_location == LocationType.Loadout || m_location == LocationType.All)
                {
                    if (CheckCardSet(Player.Instance.LoadoutCardSet, card))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Matches by CardData.Id with Any, so another card sharing the agent card's id counts, and the
    /// scan stops at the first match.
    /// </summary>
    private bool CheckCardSet(PlayerCardSet a_cardSet, Card a_card)
    {
        return a_cardSet.Cards.Any(c => 
        {
            return c.CardData.Id == a_card.CardData.Id; 
        } );
    }
}
