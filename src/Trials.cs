/*
 * Tracks equipped trial cards in a serializable Data object, with static helpers to equip, unequip
 * and test membership. A card that is also an AdventureCard fills the single AdventureCard slot as
 * well as being added to the list. Equipping another one replaces the slot while both stay in the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trials
{
    [System.Serializable]
    public class Data
    {
        public AdventureCard AdventureCard;
        public List<TrialCard> TrialCards = new List<TrialCard>();

        public IEnumerable<TrialCard> OptionalTrialCards
        {
            get
            {
                for (int i = 0; i < TrialCards.Count; i++)
                {
                    var card = TrialCards[i];

                    // Matches only the exact runtime type TrialCard, so derived card types such as
                    // AdventureCard are skipped.
                    if(card.GetType() == typeof(TrialCard))
                    {
                        yield return card;
                    }
                }
            }
        }
    }

    public static void Equip(Data a_data, TrialCard a_card)
    {
        Debug.Log("Equipping " + a_card.name, a_card);

        var atCard = a_card as AdventureCard;
        // The Unity object truth test is false when the cast yields null, leaving the slot
        // unchanged for plain trial cards.
        if (atCard) a_data.AdventureCard = atCard;

        // Nothing checks for an existing entry, so equipping the same card twice lists it twice.
        a_data.TrialCards.Add(a_card);
        Analytics.CacheTrialOutcomes(a_card);
    }

    public static void Unequip(Data a_data, TrialCard a_card)
    {
        Debug.Log("Unequipping " + a_card.name, a_card);

        if (a_data.AdventureCard == a_card) a_data.AdventureCard = null;        
        // List.Remove drops only the first matching entry.
        a_data.TrialCards.Remove(a_card);
    }

    public static bool Contains(Data a_data, TrialCard a_card)
    {
        return a_data.TrialCards.Contains(a_card);
    }
}
