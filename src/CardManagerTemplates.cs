/*
 * Chooses which CardTemplate a card is drawn with, and fills the model pool for those templates
 * ahead of use. Each CardTemplateDefinition pairs a template with how many copies of its model to
 * create in the pool. PreloadCardTemplates has to run as a coroutine on this component; it loads
 * the definitions one after another and spreads model creation across frames according to
 * m_numPreloadPerFrame. GetTemplate branches on CardType and, for some types, on a flag or a
 * component of the card.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class CardManagerTemplates : MonoBehaviour
{
	/// <summary>
	/// A PreloadQuantity of zero or less creates no pooled copies for this template.
	/// </summary>
	[Serializable]
	private struct CardTemplateDefinition
	{
		public CardTemplate Template;

		public int PreloadQuantity;
	}

	[SerializeField]
	private CardTemplateDefinition m_defaultCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_fullColorCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_chanceCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_fortuneCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_companionCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_monsterCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_statCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_statFillCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_hairColourCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_warpaintColourCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_challengeCardTemplateDef;

	[SerializeField]
	private CardTemplateDefinition m_trialCardTemplateDef;

	/// <summary>
	/// How many models are created between frame yields; zero or less removes the per-item yields,
	/// so a whole definition loads in one frame.
	/// </summary>
	[Header("Preload Timing")]
	[SerializeField]
	private int m_numPreloadPerFrame;

	/// <summary>
	/// Each nested coroutine is awaited before the next one starts, so the definitions load in this
	/// order and never at the same time.
	/// </summary>
	public IEnumerator PreloadCardTemplates()
	{
		yield return StartCoroutine(PreloadTemplates(m_defaultCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_fullColorCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_chanceCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_fortuneCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_companionCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_monsterCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_statCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_statFillCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_hairColourCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_warpaintColourCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_challengeCardTemplateDef));
		yield return StartCoroutine(PreloadTemplates(m_trialCardTemplateDef));
	}

	private IEnumerator PreloadTemplates(CardTemplateDefinition a_templateDefinition)
	{
		if (a_templateDefinition.PreloadQuantity > 0)
		{
			for (int i = 0; i < a_templateDefinition.PreloadQuantity; i++)
			{
				// Needs a Template with an AnimatedProp whenever the quantity is positive.
				Model.CreateInPool(a_templateDefinition.Template.AnimatedProp.Model);
				// i % n == 0 is already true at i = 0, so the coroutine yields right after the
				// first model and then after every n models. With n = 4 and a quantity of 10, it
				// yields at i = 0, 4 and 8, and the final yield below follows i = 9, so the frames
				// get batches of 1, 4, 4 and 1.
				if (m_numPreloadPerFrame > 0 && i % m_numPreloadPerFrame == 0)
				{
					yield return null;
				}
			}
		}
		// This final yield makes every definition take at least one frame, even when it preloads
		// nothing.
		yield return null;
	}

	/// <summary>
	/// The as casts assume that the card's class matches its CardType: a Blessing or Curse is a
	/// ModifierCard, an Encounter is an EncounterCard, and so on.
	/// </summary>
	public CardTemplate GetTemplate(Card a_card)
	{
		CardType cardType = a_card.CardType;
		if (cardType == CardType.Challenge)
		{
			return m_challengeCardTemplateDef.Template;
		}
		if (cardType == CardType.Blessing || cardType == CardType.Curse)
		{
			if ((a_card as ModifierCard).FullColour)
			{
				return m_fullColorCardTemplateDef.Template;
			}
			return m_defaultCardTemplateDef.Template;
		}
		if (cardType == CardType.Encounter)
		{
			if ((a_card as EncounterCard).FullColour)
			{
				return m_fullColorCardTemplateDef.Template;
			}
			return m_defaultCardTemplateDef.Template;
		}
		if (cardType == CardType.Monster)
		{
			// Only the first spawner template is inspected. The companion template is chosen only
			// when its creature type is Companion, and a null anywhere along that chain falls to
			// the monster template.
			MonsterCard monsterCard = a_card as MonsterCard;
			AISpawner.Template template = monsterCard.AISpawnerPrefab.Templates.FirstOrDefault();
			if (template != null && template.Ref != null && template.Ref.CreatureRef != null && template.Ref.CreatureRef.CreatureType == CreatureType.Companion)
			{
				return m_companionCardTemplateDef.Template;
			}
			return m_monsterCardTemplateDef.Template;
		}
		if (cardType == CardType.Equipment)
		{
			return m_defaultCardTemplateDef.Template;
		}
		if (cardType == CardType.Gain || cardType == CardType.Pain)
		{
			return m_fortuneCardTemplateDef.Template;
		}
		if (cardType == CardType.Chance)
		{
			return m_chanceCardTemplateDef.Template;
		}
		if (cardType == CardType.Stat)
		{
			// The bool conversion of the Unity object is true only when the component exists and
			// hasn't been destroyed.
			if ((bool)a_card.GetComponent<CardTemplateFillArtConfig>())
			{
				return m_statFillCardTemplateDef.Template;
			}
			return m_statCardTemplateDef.Template;
		}
		if (cardType == CardType.Companion)
		{
			return m_companionCardTemplateDef.Template;
		}
		// A customisation type other than these three leaves this branch and reaches the default
		// template at the end.
		if (cardType == CardType.Customisation)
		{
			CustomisationCard.CustomisationType type = (a_card as CustomisationCard).Type;
			if (type == CustomisationCard.CustomisationType.Colour)
			{
				return m_fullColorCardTemplateDef.Template;
			}
			if (type == CustomisationCard.CustomisationType.Style)
			{
				return m_hairColourCardTemplateDef.Template;
			}
			if (type == CustomisationCard.CustomisationType.Warpaint)
			{
				return m_warpaintColourCardTemplateDef.Template;
			}
		}
		else
		{
			if (cardType == CardType.Utility)
			{
				if ((a_card as UtilityCard).FullColour)
				{
					return m_fullColorCardTemplateDef.Template;
				}
				return m_defaultCardTemplateDef.Template;
			}
			if (cardType == CardType.Trial || cardType == CardType.Adventure)
			{
				return m_trialCardTemplateDef.Template;
			}
		}
		// Reached by types with no branch above and by unmatched customisation types.
		return m_defaultCardTemplateDef.Template;
	}
}
