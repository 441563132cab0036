/*
 * Action task that, when its owner is an Encounter sourced from a TrialCard, overwrites that
 * Trial's outcome links, dealer card lists and preferred reward and penalty keywords from its
 * parameters, then ends. Each list on the trial is cleared before refilling, so an unset parameter
 * leaves the matching list empty rather than unchanged. GetCards exposes the resolved dealer and
 * optional dealer cards through ICardHolder.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Adventure")]
[Name("Setup Trial")]
public class SetupTrialTask : ActionTask, ICardHolder
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<TrialOutcomeLink> m_successOutcomePrefab = new BBParameter<TrialOutcomeLink>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<TrialOutcomeLink> m_failureOutcomePrefab = new BBParameter<TrialOutcomeLink>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_dealerCardPrefabs = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_optionalDealerCardPrefabs = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<Keyword>> m_preferredRewardKeywords = new BBParameter<List<Keyword>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<Keyword>> m_preferredPenaltyKeywords = new BBParameter<List<Keyword>>();

    public override IEnumerable<string> IconNames
    {
        get
        {
            yield return "task_trial";
        }
    }

    /// <summary>
    /// Null unless the owning Encounter's Source is a TrialCard. When null, OnExecute only ends the
    /// action.
    /// </summary>
    private Trial Trial
    {
        get
        {
            Encounter encounter = GetOwner<Encounter>(ownerSystem);
            if(encounter != null)
            {
                if(encounter.Source is TrialCard trialCard)
                {
                    return trialCard.Trial;
                }
            }
            return null;
        }
    }

    protected override void OnExecute()
    {
        Trial trial = Trial;
        if(trial != null)
        {
            // Outcome links are replaced only when their parameter holds a value; otherwise the
            // trial keeps its current link.
            if(m_successOutcomePrefab.value != null)
            {
                trial.SetSuccessOutcomeLink(m_successOutcomePrefab);
            }
            if(m_failureOutcomePrefab.value != null)
            {
                trial.SetSuccessOutcomeLink(m_failureOutcomePrefab);
            }

            // Clearing happens before the null check, so a null parameter leaves the trial with no
            // dealer cards. Links that resolve to null are dropped.
            trial.DealerCardPrefabs.Clear();
            if(m_dealerCardPrefabs.value != null)
            {
                for(int i = 0; i < m_dealerCardPrefabs.value.Count; ++i)
                {
                    Card card = m_dealerCardPrefabs.value[i].Resolve();
                    if(card != null)
                    {
                        trial.DealerCardPrefabs.Add(card);
                    }
                }
            }
            // Same clear-then-fill rule as the dealer cards above.
            trial.OptionalDealerCardPrefabs.Clear();
            if(m_optionalDealerCardPrefabs.value != null)
            {
                for(int i = 0; i < m_optionalDealerCardPrefabs.value.Count; ++i)
                {
                    Card card = m_optionalDealerCardPrefabs.value[i].Resolve();
                    if(card != null)
                    {
                        trial.OptionalDealerCardPrefabs.Add(card);
                    }
                }
            }
            
            // Keywords are copied one by one, without resolving or filtering, after the trial's
            // list is cleared.
            trial.PreferredRewardKeywords.Clear();
            if(m_preferredRewardKeywords.value != null)
            {
                for(int i = 0; i < m_preferredRewardKeywords.value.Count; ++i)
                {
                    Keyword keyword = m_preferredRewardKeywords.value[i];
                    trial.PreferredRewardKeywords.Add(keyword);
                }
            }
            trial.PreferredPenaltyKeywords.Clear();
            if(m_preferredPenaltyKeywords.value != null)
            {
                for(int i = 0; i < m_preferredPenaltyKeywords.value.Count; ++i)
                {
                    Keyword keyword = m_preferredPenaltyKeywords.value[i];
                    trial.PreferredPenaltyKeywords.Add(keyword);
                }
            }
        }
        EndAction();
    }

    /// <summary>
    /// Yields dealer cards, then optional dealer cards, resolving each link only as the sequence is
    /// enumerated and skipping null results.
    /// </summary>
    public IEnumerable<Card> GetCards()
    {
        if (m_dealerCardPrefabs.value != null)
        {
            for (int i = 0; i < m_dealerCardPrefabs.value.Count; ++i)
            {
                Card result = m_dealerCardPrefabs.value[i].Resolve();
                if (result != null)
                {
                    yield return result;
                }
            }
        }

        if (m_optionalDealerCardPrefabs.value != null)
        {
            for (int i = 0; i < m_optionalDealerCardPrefabs.value.Count; ++i)
            {
                Card result = m_optionalDealerCardPrefabs.value[i].Resolve();
                if (result != null)
                {
                    yield return result;
                }
            }
        }
        yield break;
    }
}
