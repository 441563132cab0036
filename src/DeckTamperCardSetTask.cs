/*
 * Applies two card sets to the decks: cards of the remove set are destroyed directly in their
 * containers, and cards of the add set are created and handed to the DeckTamperer. OnExecute
 * resolves both sets, cancels cards present in both, then runs RemoveCards before AddCards.
 * AddCards eventually calls OnTamperComplete, which sorts the used containers and ends the action.
 * m_tamperData and m_removedFromContainers are per-run state reset at each execution.
 */
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections.Generic;
using UnityEngine;

[Name("Tamper with Deck (CardSets)")]
[Category("Card")]
public class DeckTamperCardSetTask : ActionTask {

	/// <summary>
	/// Stays null when nothing is added, so OnTamperComplete skips sorting.
	/// </summary>
	private DeckTamperer.TamperData m_tamperData = null;

	[SerializeField, HideInInspector]
	public BBParameter<CardSetLink> m_addCardSet = new BBParameter<CardSetLink>();

	[SerializeField, HideInInspector]
	public BBParameter<CardSetLink> m_removeCardSet = new BBParameter<CardSetLink>();

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_hidden = new BBParameter<bool>();

	private List<CardContainer> m_removedFromContainers = new List<CardContainer>();

	protected override string info {
		get {
			string msg = "Tamper Decks";

			// isNone and isNull are checked first, so an unset parameter never reads IsNull on a
			// null link.
			if (!m_addCardSet.isNone && !m_addCardSet.isNull && !m_addCardSet.value.IsNull) {
				msg += "\nAdd " + m_addCardSet;
			}

			if (!m_removeCardSet.isNone && !m_removeCardSet.isNull && !m_removeCardSet.value.IsNull) {
				msg += "\nRemove " + m_removeCardSet;
			}

			return msg;
		}
	}

	protected override void OnExecute() {
		m_tamperData = null;
		m_removedFromContainers.Clear();

		// get contents of card sets
		List<Card> newCards = new List<Card>();
		List<Card> removeCards = new List<Card>();

		// get add cards
		if(m_addCardSet.value != null) {
			CardSet addSet = m_addCardSet.value.Resolve();
			if(addSet != null) {
				newCards = new List<Card>(addSet.Cards);
			}
		}

		// get remove cards
		if(m_removeCardSet.value != null) {
			CardSet removeSet = m_removeCardSet.value.Resolve();
			if(removeSet != null) {
				removeCards = new List<Card>(removeSet.Cards);
			}
		}

		// remove cards that are both in the add and remove lists as its a waste to run the logic for both
		for (int i = newCards.Count - 1; i >= 0; --i) {
			Card newCard = newCards[i];

			int removeIndex = removeCards.IndexOf(newCard);
			if(removeIndex >= 0) {
				newCards.RemoveAt(i);
				removeCards.RemoveAt(removeIndex);
			}
		}

		// remove cards first as they can be directly removed, this doesnt need the tampering animation etc
		RemoveCards(removeCards);

		// then add the remaining cards
		AddCards(newCards, OnTamperComplete);
	}

	private void OnTamperComplete() {

		// do sorting on deck after all operations are complete
		if (m_tamperData != null) {
			// Sorting runs only after the add step has finished, over the containers in
			// m_tamperData.UsedContainers.
			for (int i = 0; i < m_tamperData.UsedContainers.Count; ++i) {
				CardContainer cardContainer = m_tamperData.UsedContainers[i];
				cardContainer.Sort();
			}
		}

		EndAction();
	}

	void RemoveCards(List<Card> a_cardPrefabs) {

		// Each entry is looked for first in its default container and then in its discard deck. At
		// most one copy is removed per entry.
		for (int i = a_cardPrefabs.Count - 1; i >= 0; --i) {
			Card cardPrefab = a_cardPrefabs[i];

			CardContainer cardContainer = DeckManager.Instance.GetDefaultContainer(cardPrefab);
			if(TryRemoveCard(cardPrefab, cardContainer)) {
				if (!m_removedFromContainers.Contains(cardContainer)) {
					m_removedFromContainers.Add(cardContainer);
				}
			} else {
				CardContainer discardContainer = DeckManager.Instance.GetDiscardDeck(cardPrefab);
				if(TryRemoveCard(cardPrefab, discardContainer)) {
					if (!m_removedFromContainers.Contains(discardContainer)) {
						m_removedFromContainers.Add(discardContainer);
					}
				}
			}
		}

		// reposition cards in affected containers
		for (int i = 0; i < m_removedFromContainers.Count; ++i) {
			CardContainer cc = m_removedFromContainers[i];
			cc.RepositionCards();
		}
	}

	bool TryRemoveCard(Card a_cardPrefab, CardContainer a_container) {

		// Any instance sharing the prefab's CardData.Id matches, and the backwards loop takes the
		// last such card in the list.
		for (int i = a_container.Cards.Count - 1; i >= 0; --i) {
			Card c = a_container.Cards[i];
			if (c.CardData.Id == a_cardPrefab.CardData.Id) {

				a_container.ReleaseCard(c);
				UnityEngine.Object.Destroy(c.gameObject);
				return true;
			}
		}

		return false;
	}

	void AddCards(List<Card> a_cardPrefabs, Action a_callback) {

		// With nothing to add, the callback runs immediately so the action still ends.
		if (a_cardPrefabs.Count > 0) {
			DeckTamperer deckTamperer = CardTableManager.Instance.DeckTamperer;

			m_tamperData = new DeckTamperer.TamperData {
				GetTargetContainer = DeckManager.Instance.GetDefaultContainer,
			};

			for (int i = 0; i < a_cardPrefabs.Count; ++i) {
				Card cardPrefab = a_cardPrefabs[i];

				// Instances start in the tamperer's DeckChangesDeck; GetTargetContainer later
				// picks each card's default container.
				Card card = Card.Create(cardPrefab, deckTamperer.DeckChangesDeck, true, null);
				m_tamperData.Cards.Add(card);
			}

			deckTamperer.EnqueueTamperData(m_tamperData);
			// Hidden mode applies the queued data instantly and calls back synchronously.
			// Otherwise the callback runs when the Tamper coroutine finishes.
			if (m_hidden.value) {
				deckTamperer.TamperInstant();
				a_callback();
			} else {
				StartCoroutine(deckTamperer.Tamper(true, DeckTamperer.TamperType.Default, a_callback));
			}
		} else {
			a_callback();
		}
	}
}
