/*
 * Holds the instantiated cards a player owns as inactive children of this object and converts them
 * to and from CardSetData. Load reconciles by InstanceId, keeping existing Card objects that match
 * and instantiating prefabs looked up by Id for the rest. Save writes each card's own data back
 * out.
 */
using System;
using System.Collections.Generic;
using Fentera.Data;
using UnityEngine;

public class PlayerCardSet : MonoBehaviour
{
    private List<Card> m_cards = new List<Card>();

    public List<Card> Cards
    {
        get { return m_cards; }
    }

    public void Load(CardSetData a_cardSetData)
    {
        // The list is rebuilt in the data's order, and only cards present in the data end up in
        // it.
        List<Card> oldCards = new List<Card>(m_cards);
        m_cards = new List<Card>();

        foreach (CardData cardData in a_cardSetData.CardData)
        {
            int oldCardIndex = -1;
            // Linear search per entry, so loading n entries against m old cards costs up to n × m
            // comparisons.
            for (int i = 0; i < oldCards.Count; i++)
            {
                Card oldCard = oldCards[i];
                if (oldCard.CardData.InstanceId == cardData.InstanceId)
                {
                    oldCardIndex = i;
                    break;
                }
            }

            if (oldCardIndex == -1)
            {
                // add card.
                InstantiateCard(CardManager.Instance.GetCardById(cardData.Id), cardData);
            }
            else
            {
                // keep card.
                m_cards.Add(oldCards[oldCardIndex]);
            }
        }
    }

    public CardSetData Save()
    {
        CardSetData cardSetData = new CardSetData();

        for (int i = 0; i < m_cards.Count; i++)
        {
            Card card = m_cards[i];
            // A null entry is logged and skipped rather than saved.
            if (card != null)
            {
                CardData cardData = card.Save();
                cardSetData.CardData.Add(cardData);
            }
            else
            {
                Debug.LogError("Null card found in cardset " + this, this);
            }
        }

        return cardSetData;
    }

    private Card InstantiateCard(Card a_card, CardData a_cardData)
    {
        // The clone is deactivated before its data is loaded, so it stays hidden until something
        // activates it.
        Card card = Instantiate(a_card);
        card.gameObject.SetActive(false);

        card.Load(a_cardData);

        card.transform.parent = transform;

        m_cards.Add(card);

        return card;
    }

    public Card AddCard(Card a_cardPrefab, bool a_keepInstanceId)
    {
        // The prefab's data is the template. Unless a_keepInstanceId is set, a new GUID string
        // gives the copy its own identity, which Load later matches on.
        CardData cardData = a_cardPrefab.Save();
        if (!a_keepInstanceId)
        {
            cardData.InstanceId = Guid.NewGuid().ToString();
        }

        return AddCardFromPrefab(a_cardPrefab, cardData);
    }

    public Card AddCardFromPrefab(Card a_cardPrefab, CardData a_cardData)
    {
        return InstantiateCard(a_cardPrefab, a_cardData);
    }

    public void RemoveCard(Card a_card)
    {
        m_cards.RemoveRef(a_card);

        // Destroys the whole card GameObject; Unity carries this out at the end of the frame.
        Destroy(a_card.gameObject);
    }
}
