/*
 * Unequips the rule change that the agent link resolves to, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Rule Changes")]
[Name("Remove Rule Change")]
public class RemoveRuleChangeTask : ActionTask<RuleChangeLink> {
    private RuleChange RuleChange
    {
        get
        {
            RuleChangeLink agent = agentObject;
            return agent != null ? agent.Resolve() : null;
        }
    }

    protected override string info
    {
        get { return "Remove " + agentInfo + " Rule Change"; }
    }

    protected override void OnExecute() {
        base.OnExecute();

        RuleChange ruleChange = RuleChange;
        if (ruleChange != null) {
            // The resolved object goes to Unequip directly, with no lookup among equipped rule
            // changes.
            PlayerRuleChanges.Unequip(ruleChange);
        }

        EndAction();
    }
}
