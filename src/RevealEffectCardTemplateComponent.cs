/*
 * Starts and stops reveal effects on revealed advancement encounter cards as they move between the
 * map and the encounter area. CheckReveal runs on the card's revealed-appearance event and only
 * flags the card. Update then compares the card's container and parent with the ones last seen,
 * stops the old effect, starts the new one and clears the flag.
 */
using UnityEngine;

public class RevealEffectCardTemplateComponent : CardTemplateComponent
{
	private EncounterCard m_revealCard;

	private CardContainer m_lastContainer;

	private Transform m_lastParent;

	public override void SetCard(Card a_card)
	{
		EncounterCard encounterCard = a_card as EncounterCard;
		if (encounterCard != null)
		{
			encounterCard.OnUpdateRevealedAppearance += CheckReveal;
			CheckReveal(encounterCard);
		}
	}

	protected override void OnFree(Card a_card)
	{
		EncounterCard encounterCard = a_card as EncounterCard;
		if (encounterCard != null)
		{
			encounterCard.OnUpdateRevealedAppearance -= CheckReveal;
			if (m_lastContainer != null)
			{
				string effectName = GetEffectName(encounterCard, m_lastContainer);
				if (effectName != null)
				{
					// Stops the effect tied to the last container seen, so it does not keep
					// running after the card is freed.
					a_card.TriggerEffect(effectName + "_stop");
				}
				m_lastContainer = null;
				m_lastParent = null;
			}
		}
	}

	private void Update()
	{
		// The flag is cleared after one pass, so effects change only after a reveal update, not on
		// every move.
		if ((bool)m_revealCard)
		{
			if (m_lastContainer != m_revealCard.Container || m_lastParent != m_revealCard.transform.parent)
			{
				string effectName = GetEffectName(m_revealCard, m_lastContainer);
				if (effectName != null)
				{
					m_revealCard.TriggerEffect(effectName + "_stop");
				}
				// The start effect fires only when the card sits directly under its container's
				// transform.
				if (m_revealCard.transform.parent == m_revealCard.Container.transform)
				{
					string effectName2 = GetEffectName(m_revealCard, m_revealCard.Container);
					if (effectName2 != null)
					{
						m_revealCard.TriggerEffect(effectName2 + "_start");
					}
				}
				m_lastContainer = m_revealCard.Container;
				m_lastParent = m_revealCard.transform.parent;
			}
			m_revealCard = null;
		}
	}

	/// <summary>
	/// Map slots and the deck manager's encounter container each have an effect base name. Any
	/// other container gets null, which means no effect.
	/// </summary>
	private string GetEffectName(Card a_card, CardContainer a_cardContainer)
	{
		if (a_cardContainer is MapLayoutSlot)
		{
			return "reveal_exit_map";
		}
		if ((bool)DeckManager.Instance && a_cardContainer == DeckManager.Instance.EncounterContainer)
		{
			return "reveal_exit_encounter";
		}
		return null;
	}

	private void CheckReveal(EncounterCard a_card)
	{
		if (!(a_card == null) && a_card.Revealed && a_card.IsAdvancementCard)
		{
			m_revealCard = a_card;
		}
	}
}
