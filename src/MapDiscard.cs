/*
 * Clears a map's slots one after another, then empties the map deck and reports back. Execute
 * queues the slots, and Update releases one every m_slotInterval seconds into a SlotDiscardProcess
 * while ticking every live process each frame. A process destroys the slot's spices one at a time,
 * then discards its cards in one batch deal and waits for that deal to finish. When the queue and
 * the process list are both empty, the map deck is discarded and the Execute callback runs once
 * that finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapDiscard : MonoBehaviour {
	public class DiscardData {
		public CardContainer Container;
		public bool Arrange = true;
	}
	private class SlotDiscardProcess {
		private MapLayoutSlot m_slot;
		private MapDiscard.DiscardData m_data;
		private float m_spiceInterval;
		private float m_cardDuration;
		private float m_timer;
		private CardBatchDeal m_deal;
		private bool m_complete;

		public SlotDiscardProcess(MapLayoutSlot a_slot, MapDiscard.DiscardData a_data, float a_spiceInterval, float a_cardDuration) {
			m_slot = a_slot;
			m_data = a_data;
			m_spiceInterval = a_spiceInterval;
			m_cardDuration = a_cardDuration;
		}

		/// <summary>
		/// Returns true once the slot is finished. When the spice timer has run out and any card
		/// deal is done, a call moves on to the next step; otherwise it counts the timer down.
		/// </summary>
		public bool Update() {
			if (m_complete) {
				return true;
			}

			if (m_timer <= 0 && (m_deal == null || m_deal.Done)) {
				NextAction();
			}
			else {
				m_timer -= Time.deltaTime;
			}

			return false;
		}

		private void NextAction() {
			if (m_slot.Spices.Count > 0) {
				Spice spice = m_slot.Spices[m_slot.Spices.Count - 1];
				spice.Destroy("spice_destroyed");
				m_timer = m_spiceInterval;
			}
			else if (m_slot.Cards.Count > 0) {
				// Deals a copy of the slot's card list, back to front, so the batch is unaffected
				// as cards leave the slot.
				CardBatchDeal.Data d = new CardBatchDeal.Data() {
					Cards = new List<Card>(m_slot.Cards),
					ToContainer = m_data.Container,
					Duration = m_cardDuration,
					Direction = CardBatchDeal.Direction.BackToFront,
					Arrange = m_data.Arrange
				};
				m_deal = Card.Discard(d);
			}
			else {
				OnComplete();
			}
		}

		private void OnComplete() {
			m_complete = true;
		}
	}

	[SerializeField] private float m_slotInterval = 0.3f;
	[SerializeField] private float m_spiceInterval = 0.3f;
	[SerializeField] private float m_slotCardDutation = 1f;

	private Queue<MapLayoutSlot> m_slotsToDiscard = new Queue<MapLayoutSlot>();
	private List<SlotDiscardProcess> m_processes = new List<SlotDiscardProcess>();
	private MapDiscard.DiscardData m_data;
	private float m_timer;
	private Action m_callback;

	private void Update() {
		if (m_slotsToDiscard.Count > 0) {
			if (m_timer <= 0) {
				MapLayoutSlot slot = m_slotsToDiscard.Dequeue();
				DiscardSlot(slot, m_data);
				m_timer = m_slotInterval;
			}
			else {
				m_timer -= Time.deltaTime;
			}
		}

		if (m_processes.Count > 0) {
			// Iterates a copy so finished processes can be removed from m_processes inside the
			// loop.
			List<SlotDiscardProcess> toUpdate = new List<SlotDiscardProcess>(m_processes);
			for (int i = 0; i < toUpdate.Count; i++) {
				SlotDiscardProcess process = toUpdate[i];
				if (process.Update()) {
					m_processes.Remove(process);
				}
			}

			if (m_slotsToDiscard.Count == 0 && m_processes.Count == 0) {
				DiscardMapDeck();
			}
		}
	}

	public void Execute(List<MapLayoutSlot> a_slots, DiscardData a_data, Action a_callback) {
		m_data = a_data;
		m_callback = a_callback;
		for (int i = 0; i < a_slots.Count; i++) {
			m_slotsToDiscard.Enqueue(a_slots[i]);
		}

		// A timer of zero lets the first queued slot start on the next Update.
		m_timer = 0;
	}

	private void DiscardSlot(MapLayoutSlot a_slot, DiscardData a_data) {
		SlotDiscardProcess process = new SlotDiscardProcess(a_slot, a_data, m_spiceInterval, m_slotCardDutation);
		m_processes.Add(process);
	}

	private void DiscardMapDeck() {
		CardContainer container = DeckManager.Instance.MapDeck;
		if (container.Cards.Count > 0) {
			CardBatchDeal.Data data = new CardBatchDeal.Data {
				Cards = new List<Card>(container.Cards),
				MaxTotalDuration = m_slotCardDutation,
				Duration = m_slotCardDutation * 0.75f,
				Callback = d => OnComplete()
			};

			Card.Discard(data);
		}
		else {
			OnComplete();
		}
	}

	private void OnComplete() {
		m_callback();
	}


}
