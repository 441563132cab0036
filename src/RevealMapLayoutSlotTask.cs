/*
 * Reveals a blackboard list of map layout slots through the 2D UI without moving the camera. The
 * action ends once the reveal calls back.
 */
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Reveal Map Layout Slots")]
[Category("Map")]
public class RevealMapLayoutSlotTask : ActionTask
{
	[SerializeField, HideInInspector]
	public BBParameter<List<MapLayoutSlot>> m_revealedSlots = new BBParameter<List<MapLayoutSlot>>();

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_triggerEvent = new BBParameter<bool>();

	protected override void OnExecute()
	{
		// With an unbound or empty list there is nothing to reveal, so the action ends at once.
		if (m_revealedSlots.value == null || m_revealedSlots.value.Count == 0)
		{
			EndAction();
			return;
		}

		// m_triggerEvent is passed on as the reveal's event switch; the cards handed to the
		// callback are ignored.
		UI2D.Instance.RevealMapLayoutSlots.Reveal(m_revealedSlots.value, false, m_triggerEvent.value, cards => EndAction());
	}
}
