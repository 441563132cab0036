/*
 * Each of the m_num passes resolves one CardLink and creates a card in the deck DeckManager picks
 * for it; GetCards lists the prefabs that resolve, for whatever holds the task as an ICardHolder.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Adds m_num new cards to the decks of their types (or to their discard decks): the prefabs in turn,
// or picked at random.
[Name("Add To Deck")]
[Category("Card")]
public class AddToDeckTask : ActionTask, ICardHolder
{
    [SerializeField, HideInInspector]
    public CardLink[] m_cardPrefabs = new CardLink[0];

    [SerializeField, HideInInspector]
    public bool m_discard;

    [SerializeField, HideInInspector]
    public int m_num = 1;

    [SerializeField, HideInInspector]
    public bool m_random;

    protected override string info
    {
        get { return "Add " + m_num + (m_random ? " random" : string.Empty) + " card(s) to " + (m_discard ? "discard deck" : "deck"); }
    }

    protected override void OnExecute()
    {
        // With no prefabs nothing is made whatever m_num is, and the modulo below cannot divide by
        // zero.
        if (m_cardPrefabs.Length > 0)
        {
            for (int i = 0; i < m_num; ++i)
            {
                // In order mode the prefabs cycle: with three prefabs and m_num 5 the picks are
                // indexes 0, 1, 2, 0, 1.
                CardLink link = m_random ? m_cardPrefabs[Random.Range(0, m_cardPrefabs.Length)] : m_cardPrefabs[i % m_cardPrefabs.Length];
                Card prefab = link.Resolve();
                // A link that resolves to null is skipped but still uses up a pass, so fewer than
                // m_num cards may be made.
                if (prefab != null)
                {
                    CardContainer deck = m_discard ? DeckManager.Instance.GetDiscardDeck(prefab) : DeckManager.Instance.GetDefaultContainer(prefab.CardType);
                    Card.Create(prefab, deck, true);
                }
            }
        }

        EndAction();
    }

    public IEnumerable<Card> GetCards()
    {
        foreach (CardLink link in m_cardPrefabs)
        {
            Card card = link.Resolve();
            if (card != null)
            {
                yield return card;
            }
        }
    }
}
