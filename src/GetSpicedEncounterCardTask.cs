/*
 * Finds the encounter a spice sits on. When the spice's slot holds cards and its top card is an
 * encounter that isn't complete, a new link to that encounter is stored. In every other case the
 * output keeps its previous value.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Get Spiced Encounter Card")]
[Category("Spice")]
public class GetSpicedEncounterCardTask : BaseSpiceTask
{
	[SerializeField, HideInInspector]
	public BBParameter<CardLink> m_targetCard = new BBParameter<CardLink>();

	#region ActionTask Messages
	protected override string info
	{
		get
		{
			return string.Format("Get Spiced Encounter from {0}", agentInfo);
		}
	}

	protected override void OnExecute () 
	{
		Spice spice = SpiceAgent;
		if (spice != null)
		{
			MapLayoutSlot slot = spice.Slot;
			// The card count is checked before TopCard is read, so an empty slot is not asked for
			// a top card.
			if (slot != null && slot.Cards.Count > 0)
			{
				EncounterCard encounter = slot.TopCard as EncounterCard;
				if (encounter != null && ! encounter.Complete)
				{
					m_targetCard.value = new CardLink(encounter);
				}
			}
		}

		EndAction();
	}
	#endregion
}
