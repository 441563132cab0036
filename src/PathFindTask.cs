/*
 * Finds a path from the last selected map slot to a target slot, and writes whether it succeeded
 * and which slots it crosses to blackboard parameters. The target is given either directly or as
 * the slot whose top card is a given card. The task ends with success even when no target is found
 * or no path exists.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using Slot = MapLayoutSlot;

[Name("Get Path From Player")]
[Category("Map")]
public class PathFindTask : ActionTask
{
	// Attributes
	[SerializeField, HideInInspector]
	public BBParameter<MapLayoutSlot> m_bbTargetSlot;
	[SerializeField, HideInInspector]
	public BBParameter<CardLink> m_bbTargetCard;
	[SerializeField, HideInInspector]
	public BBParameter<bool> m_result;
	[SerializeField, HideInInspector]
	public BBParameter<List<Slot>> m_path = new BBParameter<List<Slot>>();

	// Properties
	protected override string info
	{
		get
		{
			BBParameter targetParam = m_bbTargetSlot;
			if (targetParam == null || targetParam.isNone)
			{
				targetParam = m_bbTargetCard;
			}

			return "Get Path from Player to " + targetParam;
		}
	}

	// Methods
	protected override void OnExecute()
	{
		base.OnExecute();

		Slot targetSlot = null;
		// A target slot that is set wins over the card target.
		if (m_bbTargetSlot != null && m_bbTargetSlot.value != null)
		{
			targetSlot = m_bbTargetSlot.value;
		}
		else if (m_bbTargetCard != null && m_bbTargetCard.value != null)
		{
			List<Slot> slots = Map.Instance.MapLayout.Slots;
			for (int i = 0; i < slots.Count; ++i)
			{
				Slot slot = slots[i];
				if (slot.Cards.Count > 0)
				{
					Card topCard = slot.TopCard;
					// Only each slot's top card is compared, and the first matching slot in list
					// order is used.
					if (topCard == m_bbTargetCard.value.Resolve())
					{
						targetSlot = slot;
						break;
					}
				}
			}
		}

		if (targetSlot != null)
		{
			SimplePath result = Map.Instance.FindActionablePath(Map.Instance.LastSelectedSlot.SimplePathNode, targetSlot.SimplePathNode);
			if (!m_result.isNone)
			{
				m_result.value = result.Successful;
			}

			// The path list is cleared and refilled in node order only on success; on failure, or
			// with no target, it keeps its previous contents.
			if (result.Successful && !m_path.isNone && !m_path.isNull)
			{
				m_path.value.Clear();
				for (int i = 0; i < result.Nodes.Count; i++)
				{
					Slot slot = result.Nodes[i].GetComponent<Slot>();
					m_path.value.Add(slot);
				}
			}
		}

		EndAction(true);
	}
}
