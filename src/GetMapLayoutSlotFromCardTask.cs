/*
 * Stores the agent card's container in a blackboard MapLayoutSlot when that container is one;
 * otherwise, including when there is no card, the target is set to null.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Map")]
[Name("Get MapLayoutSlot from Card")]
public class GetMapLayoutSlotFromCardTask : ActionTaskCard
{
	#region Fields

	[SerializeField, HideInInspector]
	public BBParameter<MapLayoutSlot> m_target = new BBParameter<MapLayoutSlot>();

	#endregion

	protected override void OnExecute()
	{
		MapLayoutSlot mapLayoutSlot = null;
		var card = Card;
		if (card != null)
		{
			mapLayoutSlot = card.Container as MapLayoutSlot;
		}

		m_target.value = mapLayoutSlot;

		EndAction();
	}
}
