/*
 * Swaps the map's exit card for a new card made from a linked card and reveals it. The old top
 * card is removed from the exit slot and destroyed, and the new card is created in that same slot.
 * The action ends when the reveal callback fires, or at once if any step on the way to the exit
 * card finds nothing.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Replace Exit")]
[Category("Map")]
public class ReplaceExitTask : ActionTask, ICardHolder {
    [SerializeField, HideInInspector]
    public BBParameter<CardLink> m_replacementCard;

    protected override void OnExecute() {
        // Find the Exit card
        EncounterCard card = null;
        CardContainer container = null;
        Map map = Map.Instance;
        if (map != null) {
            MapLayout layout = map.MapLayout;
            if (layout != null) {
                MapLayoutSlot exitSlot = layout.ExitSlot;
                if (exitSlot != null) {
                    Card oldCard = exitSlot.TopCard;
                    if (oldCard != null) {
                        container = exitSlot;

                        // Taking the card out of the container before destroying its object keeps
                        // the slot from still listing it.
                        container.RemoveCard(oldCard);
                        UnityEngine.Object.Destroy(oldCard.gameObject);

                        card = Card.Create(m_replacementCard.value.Resolve(), container) as EncounterCard;
                        // The replacement is flagged as made on demand. Return tasks use this flag
                        // to pick a discard deck when they find no earlier container.
                        card.CardData.InstantiatedOnDemand = true;
                    }
                }
            }
        }

        // Place the replacement card on the Map
        if (card != null) {
            EncounterCard.Reveal(new EncounterCard.RevealData {
                Cards = new[] { card },
                Callback = OnCardPlaced,
            });
        }
        else {
            OnCardPlaced(null);
        }
    }

    private void OnCardPlaced(IEnumerable<Card> a_cards) {
        EndAction(true);
    }

    /// <summary>
    /// Only a link set directly on the task is reported. A blackboard-bound link yields nothing.
    /// </summary>
    public IEnumerable<Card> GetCards() {
        if (!m_replacementCard.useBlackboard && m_replacementCard.value != null) {
            yield return m_replacementCard.value.Resolve();
        }
    }
}
