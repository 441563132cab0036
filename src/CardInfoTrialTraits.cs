/*
 * Fills three fixed slots for a trial card: its first trait, the trait of its success outcome and
 * the trait of its failure outcome. Each slot is a freshly instantiated trait row, and the outcome
 * rows have their titles replaced. Rows from the previous call are destroyed first, and one of two
 * header objects is shown depending on whether the card is an adventure.
 */
using NodeCanvas.Framework;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardInfoTrialTraits : CardInfoComponent
{
    [SerializeField] private CardInfoTrait m_cardInfoTraitPrefab;

    [SerializeField] private GameObject m_trialTitle;
    [SerializeField] private GameObject m_adventureTitle;
    [SerializeField] private Transform m_trialTraitPivot;

    [SerializeField] private StringLink m_successTitle;
    [SerializeField] private Transform m_successTraitPivot;

    [SerializeField] private StringLink m_failureTitle;
    [SerializeField] private Transform m_failureTraitPivot;

    private List<CardInfoTrait> m_cardInfoTraits = new List<CardInfoTrait>();

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        for (int i = 0; i < m_cardInfoTraits.Count; ++i)
        {
            DestroyImmediate(m_cardInfoTraits[i].gameObject);
        }
        m_cardInfoTraits.Clear();

        bool isAdventure = a_card is AdventureCard;
        m_adventureTitle.SetActive(isAdventure);
        m_trialTitle.SetActive(!isAdventure);

        // a_card must be a TrialCard, because the result is dereferenced below.
        TrialCard trialCard = a_card as TrialCard;

        // Only the first trait is shown. A trial with no traits leaves that slot empty.
        Card.CardTrait cardTrait = trialCard.CardTraits.FirstOrDefault();
        if (cardTrait != null)
        {
            CreateTrait(m_trialTraitPivot, trialCard, cardTrait);
        }

        if (trialCard.Trial.SuccessOutcome != null)
        {
            Card.CardTrait successCardTrait = trialCard.Trial.SuccessOutcome.CardTrait;
            if (successCardTrait != null)
            {
                CardInfoTrait cardInfoTrait = CreateTrait(m_successTraitPivot, trialCard, successCardTrait);
                // Replaces the outcome trait's own title with the success heading. SetTrait sets
                // the title first, so this call has to come after it.
                cardInfoTrait.SetTitle(m_successTitle, null);
            }
        }

        if (trialCard.Trial.FailureOutcome != null)
        {
            Card.CardTrait failureCardTrait = trialCard.Trial.FailureOutcome.CardTrait;
            if (failureCardTrait != null)
            {
                CardInfoTrait cardInfoTrait = CreateTrait(m_failureTraitPivot, trialCard, failureCardTrait);
                cardInfoTrait.SetTitle(m_failureTitle, null);
            }
        }
    }

    private CardInfoTrait CreateTrait(Transform a_pivot, Card a_card, Card.CardTrait a_trait)
    {
        CardInfoTrait cardInfoTrait = ObjectUtils.Instantiate(m_cardInfoTraitPrefab, a_pivot);
        cardInfoTrait.SetTrait(a_card, a_trait);
        m_cardInfoTraits.Add(cardInfoTrait);
        return cardInfoTrait;
    }
}
