/*
 * Collects the keywords of a set of trial cards into a blackboard list, without duplicates. The
 * source is a bound list of card links, filtered to trial cards, or every trial card the player
 * holds when that list is unbound.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Category("Trials")]
[Name("Get Trial Keywords")]
public class GetTrialKeywordsTask : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_source = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<Keyword>> m_target = new BBParameter<List<Keyword>>();

    protected override string info
      => string.Format("Get Trial Keywords\nSource: {0}\nTarget: {1}",
                       (m_source.isNone || m_source.isNull) ? "<b>Inventory</b>" : m_source.ToString(),
                       m_target);

    /// <summary>
    /// Yields lazily. Links that resolve to null or to a card that is not a trial card are skipped.
    /// </summary>
    private IEnumerable<TrialCard> TrialCards
    {
        get
        {
            if (!m_source.isNone && !m_source.isNull)
            {
                for (int i = 0; i < m_source.value.Count; i++)
                {
                    TrialCard card = m_source.value[i].Resolve() as TrialCard;
                    if (card != null)
                        yield return card;
                }
            }
            else
            {
                foreach (TrialCard card in Player.Instance.TrialsData.TrialCards)
                    yield return card;
            }
        }
    }

    protected override void OnExecute()
    {
        foreach (TrialCard card in TrialCards)
        {
            AddKeywords(card, m_target.value);
        }
        EndAction();
    }

    /// <summary>
    /// Appends each keyword that is not already present, and does not clear the list first, so
    /// entries from before the task are kept. For example, target [A] plus card keywords [A, B]
    /// gives [A, B].
    /// </summary>
    private void AddKeywords(TrialCard a_trialCard, List<Keyword> a_keywords)
    {
        foreach (Keyword keyword in a_trialCard.Keywords)
        {
            if (!a_keywords.Contains(keyword))
                a_keywords.Add(keyword);
        }
    }
}
