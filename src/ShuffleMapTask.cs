using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Name("Shuffle Map"), Category("Map")]
public class ShuffleMapTask : ObservableTask, IKeywordOwner
{
    public override ICameraProperties Camera { get { return CardCamera.Instance.MapCamera; } }

    protected override IEnumerator Setup()
    {
        yield return StartCoroutine(base.Setup());
        // Shuffle is started but not awaited; it ends the action itself once the camera has moved
        // out.
        StartCoroutine(Shuffle());
    }

    IEnumerator Shuffle()
    {
        // Store some data about the game
        Map map = Map.Instance;
        Card exitCard = null;

        // Store all of our encounter slots
        List<MapLayoutSlot> slots = new List<MapLayoutSlot>();

        for (int i = 0; i < map.MapLayout.Slots.Count; i++)
        {
            MapLayoutSlot slot = map.MapLayout.Slots[i];

            // Skip the entry slot
            if (slot == map.MapLayout.Entry)
            {
                continue;
            }

            // Skip the selected slot, it will be emptied at the end of the encounter
            if (slot == map.LastSelectedSlot)
            {
                continue;
            }

            // If this slot is still active, empty it for now
            if (slot.Cards.Count > 0)
            {
                // Store the encounter card and will be occupying this slot
                EncounterCard card = slot.Cards[0] as EncounterCard;

                // Discard all other cards in this slot
                for (int c = slot.Cards.Count - 1; c >= 0; c--)
                {
                    EncounterCard slotCard = slot.Cards[c] as EncounterCard;
                    if (slotCard.IsTransitionCard)
                    {
                        card = slotCard;
                    }

                    if (slotCard != card)
                    {
                        Card.Discard(slotCard, null);
                    }
                }

                // If a completed transition card is in our way, skip this slot
                if (card.IsTransitionCard && card.Complete)
                {
                    continue;
                }

                // Store the Exit card
                if (map.MapLayout.ExitSlot != null)
                {
                    // Remembered so the exit slot can be moved to wherever this card lands after
                    // the shuffle.
                    if (slot == map.MapLayout.ExitSlot)
                    {
                        exitCard = card;
                    }
                }
            }

            // Always store this slot in our slot list
            slots.Add(slot);
        }

        // Deal cards to be shuffled
        CardTable.Instance.Prop.TriggerEffect("shuffle_map_start");

        // Transfer cards to the shuffle container
        CardContainer shuffleContainer = DeckManager.Instance.MapShuffleContainer;
        
        for (int i = 0; i < slots.Count; i++)
        {
            MapLayoutSlot slot = slots[i];

            // Transfer the card to the shuffle container
            Card.Deal(slot, shuffleContainer);
            // Staggers the deals by 0.1 s per slot, e.g. 8 slots take about 0.8 s to empty.
            yield return new WaitForSeconds(0.1f);
        }

        // Wait for cards to transition
        yield return StartCoroutine(shuffleContainer.WaitForCardTransitions());

        // Shuffle cards
        shuffleContainer.Shuffle();
        // Cards must finish arriving before the shuffle, or late arrivals would be left out of the
        // new order.
        shuffleContainer.RepositionCards(0);

        // Re-populate the slots with the cards from the container
        for (int i = 0; i < slots.Count; i++)
        {
            MapLayoutSlot slot = slots[i];

            EncounterCard card = shuffleContainer.TopCard as EncounterCard;
            // A slot whose turn finds no encounter card on top is left empty.
            if (card != null)
            {
                card.ResetState();

                // Update the exit card
                if (exitCard != null && card == exitCard)
                {
                    // Keeps ExitSlot pointing at the slot that now holds the exit card.
                    map.MapLayout.ExitSlot = slot;
                }

                Card.Deal(card, slot);
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Wait for cards to transition
        for (int i = 0; i < slots.Count; i++)
        {
            // Waits on each slot in turn; because the transitions run together, the total is
            // roughly the slowest one.
            yield return slots[i].WaitForCardTransitions();
        }

        CardTable.Instance.Prop.TriggerEffect("shuffle_map_stop");

        // Transition camera
        yield return StartCoroutine(TransitionCameraOut());
        EndAction(true);
    }

    public IEnumerable<Keyword> Keywords
    {
        // Exposes the map shuffle keyword through IKeywordOwner.
        get { yield return Keyword.MapShuffle; }
    }
}
