/*
 * Resolves the agent's rule change link to a rule change, then looks up the player's equipped rule
 * change with the same asset id and stores a new link to it. When the agent link or its resolved
 * rule change is null, the stored link wraps null; the variable is not left unchanged.
 */
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;

[Category("Rule Changes")]
[Name("Get Rule Change Instance")]
public class GetRuleChangeInstanceTask : ActionTask<RuleChangeLink>
{
    [SerializeField, HideInInspector]
    public BBParameter<RuleChangeLink> m_target = new BBParameter<RuleChangeLink>();

    /// <summary>
    /// Evaluated on each access from the current agent; null when no agent link is set.
    /// </summary>
    private RuleChange RuleChangePrefab
    {
        get
        {
            RuleChangeLink ruleChangeLink = agentObject;
            if (ruleChangeLink != null) { return ruleChangeLink.Resolve(); }
            return null;
        }
    }

    protected override string info
    {
        get
        {
            return "Get " + agentInfo + " Rule Change Instance" + "\nStore in " + m_target;
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        RuleChange ruleChange = null;
        RuleChange rulePrefab = RuleChangePrefab;
        if (rulePrefab != null)
        {
            // Matching is by asset id, so the stored result is the player's equipped instance, not
            // the resolved object itself.
            ruleChange = RuleChanges.GetEquippedRuleChangeById(Player.Instance.RuleChangesData, rulePrefab.AssetId);
        }

        m_target.value = new RuleChangeLink(ruleChange);
        EndAction();
    }
}
