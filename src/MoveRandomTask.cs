/*
 * Moves the player counter to a slot chosen in priority order: an explicit blackboard slot, the
 * slot whose top card is a given card, or a scored random pick. After base setup completes, the
 * target's pre-move spices run and may cancel; otherwise the map's previous and selected slots are
 * updated and the counter either travels or just moves there. On arrival the top card is
 * optionally written back to the blackboard, the slot is refreshed and added to selection history,
 * and the action ends; with no target it ends at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Move to Random Slot")]
[Category("Map")]
public class MoveRandomTask : ObservableTask
{
	[SerializeField, HideInInspector]
	public BBParameter<MapLayoutSlot> m_bbTargetSlot;

	[SerializeField, HideInInspector]
	public BBParameter<CardLink> m_bbTargetCard;

	[SerializeField, HideInInspector]
	public BBParameter<CardLink> m_bbNewCard;

	[SerializeField, HideInInspector]
	public bool m_dontTravel;

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_avoidBlockingSpices = new BBParameter<bool>();

	public override ICameraProperties Camera
	{
		get {
			return CardCamera.Instance.MapCamera;
		}
	}

	protected override Menu Menu
	{
		get {
			return null;
		}
	}

	protected override string info
	{
		get
		{
			string targetString = string.Empty;
			string options = string.Empty;
			if(!m_bbTargetSlot.isNone) {
				targetString = m_bbTargetSlot.ToString();
			}
			else if(!m_bbTargetCard.isNone) {
				targetString = m_bbTargetCard.ToString();
			}
			else {
				targetString = "Random Slot";

				if(m_avoidBlockingSpices.value) {
					options += "(Avoid Blocking Spices)\n";
				}
			}

			if(m_dontTravel) {
				options += "(Don't Travel)\n";
			}

			return string.Format("Move to {0}\n{1}", targetString, options);
		}
	}

	protected override IEnumerator Setup()
	{
		yield return StartCoroutine(base.Setup());
		TryMovePlayer();
	}

	void TryMovePlayer()
	{
		MapLayoutSlot targetSlot = null;
		if(m_bbTargetSlot != null && m_bbTargetSlot.value != null) {
			targetSlot = m_bbTargetSlot.value;
		}
		else if(m_bbTargetCard != null && m_bbTargetCard.value != null) {
			List<MapLayoutSlot> slots = Map.Instance.MapLayout.Slots;
			for(int i = 0; i < slots.Count; i++) {
				MapLayoutSlot layoutSlot = slots[i];
				if(layoutSlot.Cards.Count > 0) {
					Card cardAtSlot = layoutSlot.TopCard;
					// Matches by reference against the resolved card, so only that exact card
					// instance counts.
					if(cardAtSlot == m_bbTargetCard.value.Resolve()) {
						targetSlot = layoutSlot;
						break;
					}
				}
			}
		}
		else {
			targetSlot = GetSlot();
		}

		if(targetSlot != null) {
			List<Spice> spices = targetSlot.GetSpices(Spice.ActivationTriggerType.PreMove);
			if(spices.Count > 0) {
				targetSlot.ApplySpices(spices,
					c => OnApplySpices(c, targetSlot),
					() => OnApplySpices(false, null)
				);
			}
			else {
				OnApplySpices(true, targetSlot);
			}
		}
		else {
			// No target was found, so the action ends without moving.
			EndAction(true);
		}
	}

	void OnApplySpices(bool a_continue, MapLayoutSlot a_slot)
	{
		if(a_continue) {
			Map map = Map.Instance;
			map.PreviousSlot = map.LastSelectedSlot;
			map.LastSelectedSlot = a_slot;
			if(m_dontTravel) {
				map.PlayerCounter.MoveTo(a_slot, false, () => OnTravelComplete(a_slot), false);
			}
			else {
				map.PlayerCounter.TravelTo(a_slot, false, () => OnTravelComplete(a_slot));
			}
		}
		else {
			EndAction(true);
		}
	}

	void OnTravelComplete(MapLayoutSlot a_slot)
	{
		// The new top card is stored before UpdateSlot runs.
		if(m_bbNewCard != null) {
			m_bbNewCard.value = new CardLink(a_slot.TopCard);
		}

		a_slot.UpdateSlot();
		Map.Instance.SelectableGroup.AddToHistory(a_slot.Selectable);

		EndAction(true);
	}

	MapLayoutSlot GetSlot()
	{
		Map map = Map.Instance;

		MapLayoutSlot slot = null;
		List<MapLayoutSlot> choices = new List<MapLayoutSlot>();
		// Starting at zero lets slots scoring zero join the choices when nothing scores higher.
		int bestScore = 0;
		foreach(MapLayoutSlot layoutSlot in map.MapLayout.ActionableSlots) {
			// Candidates exclude the current slot and any slot with no actionable path from it.
			if(layoutSlot != map.LastSelectedSlot && map.FindActionablePath(map.LastSelectedSlot.SimplePathNode, layoutSlot.SimplePathNode).Successful) {
				int score = 0;
				// Score is one point for an incomplete slot, plus one, when avoidance is on, for
				// having no player-blocking spice; e.g. scores 2, 1, 2 keep the two slots scoring
				// 2.
				if(!layoutSlot.IsComplete) {
					score++;
				}

				if(m_avoidBlockingSpices.value) {
					bool isBlocked = false;
					for(int i = 0; i < layoutSlot.Spices.Count; i++) {
						Spice spice = layoutSlot.Spices[i];
						if(spice.BlocksPlayer) {
							isBlocked = true;
							break;
						}
					}

					if(!isBlocked) {
						score++;
					}
				}

				// A higher score discards earlier choices, and the equality check after it then
				// adds this slot, so only the best-scoring slots remain.
				if(score > bestScore) {
					bestScore = score;
					choices.Clear();
				}

				if(score == bestScore) {
					choices.Add(layoutSlot);
				}
			}
		}

		// Returns null if no slot is reachable.
		if(choices.Count > 0) {
			int choice = UnityEngine.Random.Range(0, choices.Count);
			slot = choices[choice];
		}

		return slot;
	}
}
