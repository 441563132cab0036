/*
 * Gives one randomly chosen failure-type chance card in the current card choice the configured
 * appearance; if none exists, nothing changes. The action ends in either case without waiting.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[System.Serializable]
[Name("Seraph's Aura")]
[Category("Bespoke")]
public class SeraphsAuraTask : ActionTask
{
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public CardAppearanceLink m_cardAppearancePrefab;

	protected override void OnExecute()
	{
		System.Collections.Generic.List<ChanceCard> validTargets = new System.Collections.Generic.List<ChanceCard>();
		System.Collections.Generic.List<Card> cardChoice = UI3D.Instance.CardChoice.Container.Cards;
		for (int i = 0; i < cardChoice.Count; ++i)
		{
			ChanceCard chanceCard = cardChoice[i] as ChanceCard;
			if (chanceCard != null && chanceCard.ChanceType == ChanceType.Failure)
			{
				validTargets.Add(chanceCard);
			}
		}

		if (validTargets.Count > 0)
		{
			// The upper bound is exclusive, so every failure card has an equal chance of being
			// chosen.
			int randomTarget = UnityEngine.Random.Range(0, validTargets.Count);
			validTargets[randomTarget].Appearance = m_cardAppearancePrefab.Resolve();
		}
		EndAction();
	}
}
