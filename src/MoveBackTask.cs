/*
 * Moves the player counter off its current map slot to a neighbouring slot that holds cards. It
 * prefers the previous slot, then a random neighbour whose top card isn't in the blocking list,
 * then any random neighbour, and as a last resort the previous slot or the current one. The chosen
 * slot first runs its pre-move spices, which may cancel the move; otherwise map history is
 * updated, the counter travels there, and the slot is refreshed and recorded before the action
 * ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Move Back")]
[Category("Map")]
public class MoveBackTask : ActionTask
{
	[SerializeField, HideInInspector]
	public BBParameter<List<CardLink>> m_blockingCards;

	protected override void OnExecute()
	{
		// store location
		MapLayoutSlot lastTargetSlot = Map.Instance.LastSelectedSlot;
		MapLayout layout = Map.Instance.MapLayout;

		// get neighbour slots
		List<MapLayoutSlot> neighbours = new List<MapLayoutSlot>();

		// right
		MapLayoutSlot neighbour = layout.GetSlot(lastTargetSlot.GridPosition + Vector2.right);
		// Only occupied neighbours count; a missing or empty slot is not a candidate.
		if(neighbour != null && neighbour.Cards.Count > 0) {
			neighbours.Add(neighbour);
		}

		// left
		neighbour = layout.GetSlot(lastTargetSlot.GridPosition - Vector2.right);
		if(neighbour != null && neighbour.Cards.Count > 0) {
			neighbours.Add(neighbour);
		}

		// up
		neighbour = layout.GetSlot(lastTargetSlot.GridPosition + Vector2.up);
		if(neighbour != null && neighbour.Cards.Count > 0) {
			neighbours.Add(neighbour);
		}

		// down
		neighbour = layout.GetSlot(lastTargetSlot.GridPosition - Vector2.up);
		if(neighbour != null && neighbour.Cards.Count > 0) {
			neighbours.Add(neighbour);
		}

		// targetslot = where we came from
		MapLayoutSlot targetSlot = Map.Instance.PreviousSlot;

		// if targetslot is valid and also a valid "undo" option, choose to undo
		if(targetSlot != null && neighbours.ContainsRef(targetSlot)) {
			TryMovePlayer(targetSlot);
			return;
		}

		// otherwise, let's check for unblocked options
		if(!m_blockingCards.isNone && !m_blockingCards.isNull) {
			List<MapLayoutSlot> unblocked = new List<MapLayoutSlot>();
			for(int i = 0; i < neighbours.Count; i++) {
				bool isBlocked = false;
				MapLayoutSlot cslot = neighbours[i];
				for(int j = 0; j < m_blockingCards.value.Count; j++) {
					// Blocking compares card data ids, so any copy of a listed card blocks, not
					// just the same instance.
					if(cslot.TopCard.CardData.Id == m_blockingCards.value[j].Resolve().CardData.Id) {
						isBlocked = true;
						break;
					}
				}

				if(!isBlocked) {
					unblocked.Add(cslot);
				}
			}

			// try to grab an unblocked, valid non-undo option
			if(unblocked.Count > 0) {
				targetSlot = unblocked[UnityEngine.Random.Range(0, unblocked.Count)];
				TryMovePlayer(targetSlot);
				return;
			}
		}

		// Reached when no unblocked neighbour exists or no list is set; a blocked neighbour can
		// still be picked here.
		if(neighbours.Count > 0) {
			targetSlot = neighbours[UnityEngine.Random.Range(0, neighbours.Count)];
		}
		else if(targetSlot == null) {
			targetSlot = lastTargetSlot;
		}

		TryMovePlayer(targetSlot);
	}

	private void TryMovePlayer(MapLayoutSlot a_slot)
	{
		List<Spice> spices = a_slot.GetSpices(Spice.ActivationTriggerType.PreMove);
		if(spices.Count > 0) {
			a_slot.ApplySpices(spices,
				c => OnApplySpices(c, a_slot),
				() => OnApplySpices(false, null)
			);
		}
		else {
			OnApplySpices(true, a_slot);
		}
	}

	void OnApplySpices(bool a_continue, MapLayoutSlot a_slot)
	{
		if(a_continue) {
			Map map = Map.Instance;
			// The slot being left becomes PreviousSlot, which a later move back treats as the undo
			// target.
			map.PreviousSlot = map.LastSelectedSlot;
			map.LastSelectedSlot = a_slot;
			map.PlayerCounter.TravelTo(a_slot, false, () => OnTravelComplete(a_slot));
		}
		else {
			EndAction(true);
		}
	}

	void OnTravelComplete(MapLayoutSlot a_slot)
	{
		a_slot.UpdateSlot();
		Map.Instance.SelectableGroup.AddToHistory(a_slot.Selectable);

		EndAction(true);
	}
}
