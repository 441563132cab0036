/*
 * Sets a fixed rarity override on the task's card through Card.OverrideRarity, then refreshes the
 * card's rarity look, with a sting when that parameter is true; with no card it only ends.
 */
using UnityEngine;
using ParadoxNotion.Design;

[Category("Card")]
[Name("Override Card Rarity")]
public class OverrideCardRarityTask : ActionTaskCard
{
	[SerializeField, HideInInspector]
	public CardRarity m_rarity = CardRarity.Common;
	[SerializeField, HideInInspector]
	public NodeCanvas.Framework.BBParameter<bool> m_triggerSting = new NodeCanvas.Framework.BBParameter<bool>();
	[SerializeField, HideInInspector]
	public bool m_resetOnDiscard = true;

	protected override string info
	{
		get
		{
			string cardName = "Card";
			// The label names the override agent when one is set, else the word Card.
			if (OverrideAgent != null)
			{
				cardName = OverrideAgent.ToString();
			}

			return string.Format("Override {0} Rarity", cardName);
		}
	}

	protected override void OnExecute()
	{
		Card card = Card;
		if (card != null)
		{
			//Change rarity
			global::Card.OverrideRarity(card, m_rarity, m_resetOnDiscard);
			card.UpdateRarityAppearance(m_triggerSting.value);
		}

		EndAction();
	}
}
