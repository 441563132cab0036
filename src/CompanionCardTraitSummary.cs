/*
 * Adds a high-score trait to the hover summary during scored challenges and tints its icon with
 * the points colour. OnAttach binds the trait's resource to the companion card before the base
 * class gathers traits, so the added entry reflects that card.
 */
using UnityEngine;
using System.Collections.Generic;
using NodeCanvas.Framework;

public class CompanionCardTraitSummary : HoverCardTraitSummary
{
	private Card.CardTrait HighScoreCardTrait => CardManager.Instance.HighScoreShortCardTrait;

	protected override void OnAttach(Card a_card)
	{
		base.OnAttach(a_card);
		TraitResourceHighScore traitResourceHighScore = HighScoreCardTrait.Resource as TraitResourceHighScore;
		if (traitResourceHighScore != null)
		{
			CompanionCard a_card2 = a_card as CompanionCard;
			if (a_card2 != null)
			{
				traitResourceHighScore.Set(a_card2);
			}
		}
	}

	protected override IEnumerable<Card.CardTrait> GetCardTraits(Card a_card)
	{
		foreach (Card.CardTrait item in base.GetCardTraits(a_card))
		{
			yield return item;
		}
		Challenge challenge = Challenge.Instance;
		if (challenge != null && challenge.IsScored && HighScoreCardTrait != null)
		{
			// Its fields are refreshed just before it is yielded, after all base traits.
			Card.CardTrait.UpdateBBFields(HighScoreCardTrait, HighScoreCardTrait.Resource.Blackboard, HighScoreCardTrait.Trait.gameObject);
			yield return HighScoreCardTrait;
		}
	}

	protected override void OnAddTrait(Card.CardTrait a_trait, TraitIcon a_icon, CardBriefTraitText a_text)
	{
		base.OnAddTrait(a_trait, a_icon, a_text);
		// Compared by reference, so only that exact trait object gets the tint.
		if ((object)a_trait == HighScoreCardTrait)
		{
			a_icon.SetIconColour(UI2D.Instance.ColourScheme.GetTextColour("#PTS").Value);
		}
	}
}
