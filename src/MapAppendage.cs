/*
 * Places encounter cards onto map layout slots as map appendages, either revealing them in place
 * or dealing them as a batch, and then runs a callback. Create attaches the component to a card
 * together with the slot it should land in, and Awake flags the card's data as a map appendage.
 * Apply starts the animations, refreshes the map's pathfinder nodes at once, and finishes through
 * CompleteApply when the reveal or deal callback fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(EncounterCard))]
public class MapAppendage : MonoBehaviour
{
    private EncounterCard m_encounterCard;
    private MapLayoutSlot m_targetSlot;

    public EncounterCard EncounterCard
    {
        get { return m_encounterCard; }
    }

    /// <summary>
    /// m_targetSlot is only set here, so appendages must come from Create for Apply to know where
    /// each card goes.
    /// </summary>
    public static MapAppendage Create(Card a_card, MapLayoutSlot a_targetSlot)
    {
        MapAppendage mapAppendage = a_card.gameObject.AddComponent<MapAppendage>();
        mapAppendage.m_targetSlot = a_targetSlot;

        return mapAppendage;
    }

    public static void Apply(MapAppendage a_mapAppendage, Map a_map, Action a_callback, bool a_destroy, bool a_reveal)
    {
        Apply(new[] { a_mapAppendage }, a_map, a_callback, a_destroy, a_reveal);
    }

    public static void Apply(IEnumerable<MapAppendage> a_mapAppendages, Map a_map, Action a_callback, bool a_destroy, bool a_reveal)
    {
        // With nothing to place, the callback and any destruction happen synchronously, before
        // Apply returns.
        if (!a_mapAppendages.Any())
        {
            CompleteApply(a_mapAppendages, a_callback, a_destroy);
            return;
        }

        if (a_reveal)
        {
            List<EncounterCard> cards = new List<EncounterCard>();
            foreach (MapAppendage mapAppendage in a_mapAppendages)
            {
                EncounterCard card = mapAppendage.EncounterCard;
                // The card leaves its current container with zero duration and then joins the slot
                // at the end index; a slot holding 2 cards receives it at index 2.
                card.Container.RemoveCard(card, 0.0f);

                int index = mapAppendage.m_targetSlot.Cards.Count;
                mapAppendage.m_targetSlot.AcquireCard(card, index);

                CardContainer.TransitionInData transitionInData = new CardContainer.TransitionInData
                {
                    Card = card,
                    Index = index,
                    Arrange = false
                };
                mapAppendage.m_targetSlot.TransitionCardIn(transitionInData);

                cards.Add(card);
            }

            // All cards are revealed together and the completion callback fires once for the whole
            // batch, with each container's CardPositionFlightPath name supplying the path.
            EncounterCard.RevealData eventCardRevealData = new EncounterCard.RevealData
            {
                Cards = cards,
                GetFlightPath = cc => cc.CardPositionFlightPath,
                Callback = c =>
                {
                    CompleteApply(a_mapAppendages, a_callback, a_destroy);
                }
            };
            EncounterCard.Reveal(eventCardRevealData);
        }
        else 
        {
            // Without reveal, each appendage becomes one card-to-slot pair in a single batch deal.
            List<CardBatchDeal.CardContainerPair> topCardContainerPairs = new List<CardBatchDeal.CardContainerPair>();
            foreach (MapAppendage mapAppendage in a_mapAppendages)
            {
                CardBatchDeal.CardContainerPair topCardContainerPair = new CardBatchDeal.CardContainerPair
                {
                    Card = mapAppendage.EncounterCard,
                    ToContainer = mapAppendage.m_targetSlot
                };
                topCardContainerPairs.Add(topCardContainerPair);
            }

            CardBatchDeal.Data cardPlacementData = new CardBatchDeal.Data
            {
                CardContainerPairs = topCardContainerPairs,
                Callback = d =>
                {
                    CompleteApply(a_mapAppendages, a_callback, a_destroy);
                }
            };
            Card.Deal(cardPlacementData);
        }

        // Runs as soon as the animations have been started, before either completion callback.
        a_map.RefreshPathfinderNodes();
    }

    /// <summary>
    /// The callback runs before the components are destroyed. Destroy removes only the MapAppendage
    /// component, not the card, and Unity carries it out at the end of the frame.
    /// </summary>
    private static void CompleteApply(IEnumerable<MapAppendage> a_mapAppendages, Action a_callback, bool a_destroy)
    {
        if (a_callback != null)
        {
            a_callback();
        }

        if (a_destroy)
        {
            foreach (MapAppendage mapAppendage in a_mapAppendages)
            {
                Destroy(mapAppendage);
            }
        }
    }

    private void Awake()
    {
        // RequireComponent guarantees that the EncounterCard exists on this GameObject.
        m_encounterCard = GetComponent<EncounterCard>();
        m_encounterCard.CardData.MapAppendage = true;
    }
}
