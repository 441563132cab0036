/*
 * Stores a card's internal version in a blackboard int. It prefers the source card of the owning
 * encounter and falls back to an owning card.
 */
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Card")]
[Name("Get Internal Version")]
public class GetInternalVersionTask : ActionTask
{
	#region Fields

	[SerializeField]
	private BBParameter<int> m_target = new BBParameter<int>();

	#endregion

	protected override void OnExecute()
	{
		m_target.value = GetInternalVersion();

		EndAction();
	}

	private int GetInternalVersion()
	{
		var encounter = Task.GetOwner<Encounter>(ownerSystem);
		if (encounter != null)
		{
			var card = encounter.Source as Card;
			if (card != null)
			{
				return card.CardData.InternalVersion;
			}
		}

		var encounterCard = Task.GetOwner<Card>(ownerSystem);
		if (encounterCard != null)
        {
            return encounterCard.CardData.InternalVersion;
        }

		// Yields 0 when neither owner supplies a card.
		return 0;

	}
}
