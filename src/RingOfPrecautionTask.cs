/*
 * While a chance card task is running, picks one random card from the current card choice that is
 * either a curse modifier or a pain fortune. It then attaches a helper that ties that card to the
 * chance card and to a resolved appearance. With no running chance card, or no such target, it
 * ends without effect.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[System.Serializable]
[Name("Ring of Precaution")]
[Category("Bespoke")]
public class RingOfPrecautionTask : ActionTask
{
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	public CardAppearanceLink m_cardAppearancePrefab;

	protected override void OnExecute()
	{
		ChanceCardTask currentChanceCard = ChanceCardTask.RunningTask;
		// This input should only be used for Chance Cards
		if (currentChanceCard == null)
		{
			EndAction();
			return;
		}

		System.Collections.Generic.List<Card> validTargets = new System.Collections.Generic.List<Card>();
		System.Collections.Generic.List<Card> currentCards = UI3D.Instance.CardChoice.Container.Cards;
		for (int i = 0; i < currentCards.Count; i++)
		{
			ModifierCard modifier = currentCards[i] as ModifierCard;
			if (modifier != null && modifier.Type == ModifierCard.ModifierType.Curse)
			{
				validTargets.Add(modifier);
			}
			else
			{
				FortuneCard fortune = currentCards[i] as FortuneCard;
				if (fortune != null && fortune.Type == FortuneCard.FortuneType.Pain)
				{
					validTargets.Add(fortune);
				}
			}
		}

		if (validTargets.Count == 0)
		{
			EndAction();
			return;
		}

		// With int arguments the upper bound is exclusive, so with 3 targets the index is 0, 1 or
		// 2.
		int randomTarget = UnityEngine.Random.Range(0, validTargets.Count);
		Card target = validTargets[randomTarget];

		RingOfPrecautionHelper helper = target.gameObject.AddComponent<RingOfPrecautionHelper>();
		helper.Init(currentChanceCard, m_cardAppearancePrefab.Resolve());
		EndAction();
	}
}
