/*
 * Unequips the player's equipped rule change that matches a rule change prefab, found by the
 * prefab's asset ID.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Rule Changes")]
[Name("Remove Rule Change From Prefab")]
public class RemoveRuleChangeFromPrefabTask : ActionTask<RuleChangeLink> {
    private RuleChange RuleChangePrefab
    {
        get
        {
            RuleChangeLink agent = agentObject;
            // Null when no agent link is set.
            return agent != null ? agent.Resolve() : null;
        }
    }

    protected override string info
    {
        get { return "Remove " + agentInfo + " Rule Change\n(Found from Prefab)"; }
    }
    protected override void OnExecute() {
        base.OnExecute();

        RuleChange ruleChangePrefab = RuleChangePrefab;
        if (ruleChangePrefab != null) {
            // The prefab itself is not the equipped object, so the player's equipped instance is
            // looked up by the prefab's AssetId.
            RuleChange equippedRuleChange = RuleChanges.GetEquippedRuleChangeById(Player.Instance.RuleChangesData, ruleChangePrefab.AssetId);
            PlayerRuleChanges.Unequip(equippedRuleChange);
        }

        EndAction();
    }
}
