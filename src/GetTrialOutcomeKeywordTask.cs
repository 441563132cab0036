/*
 * Reads the trial behind the owning encounter's source card. Its success outcome keywords are
 * appended to one blackboard list and its failure outcome keywords to another, and either list may
 * be left unbound.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

[Category("Adventure")]
[Name("Get TrialOutcome Keywords")]
public class GetTrialOutcomeKeywordTask : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<List<Keyword>> m_rewardTarget = new BBParameter<List<Keyword>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<Keyword>> m_penaltyTarget = new BBParameter<List<Keyword>>();

    protected override string info
    {
        get
        {
            var txt = "Get TrialOutcome Keywords";

            if (!m_rewardTarget.isNone && !m_rewardTarget.isNull)
            {
                txt += "\nReward Keywords " + m_rewardTarget;
            }

            if (!m_penaltyTarget.isNone && !m_penaltyTarget.isNull)
            {
                txt += "\nPenalty Keywords " + m_penaltyTarget;
            }

            return txt;
        }
    }

    /// <summary>
    /// Null when there is no encounter owner or the encounter's source is not a trial card. In that
    /// case OnExecute writes nothing and just ends.
    /// </summary>
    private Trial Trial
    {
        get
        {
            Encounter owner = GetOwner<Encounter>(ownerSystem);
            if(owner != null)
            {
                TrialCard source = owner.Source as TrialCard;
                if(source != null)
                    return source.Trial;
            }
            return null;
        }
    }

    protected override void OnExecute()
    {
        Trial trial = Trial;
        if(trial != null)
        {
            GetOutcomeKeywords(trial.SuccessOutcome, m_rewardTarget);
            GetOutcomeKeywords(trial.FailureOutcome, m_penaltyTarget);
        }
        EndAction();
    }

    /// <summary>
    /// Appends without clearing or checking for duplicates, so running the task twice on the same
    /// list adds each keyword twice. A null outcome or an unbound list is skipped.
    /// </summary>
    private void GetOutcomeKeywords(TrialOutcome a_outcome, BBParameter<List<Keyword>> a_list)
    {
        if (a_outcome != null && (!a_list.isNone && !a_list.isNull))
        {
            foreach (Keyword keyword in a_outcome.Keywords)
            {
                a_list.value.Add(keyword);
            }
        }
    }
}
