/*
 * Instantiates a rule change from the prefab resolved through the agent's link, equips it on the
 * player, and stores a link to the new instance in the target blackboard variable.
 */
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion.Design;

[Category("Rule Changes")]
[Name("Create and Add Rule Change")]
public class CreateAndAddRuleChangeTask : ActionTask<RuleChangeLink>
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<RuleChangeLink> m_target = new BBParameter<RuleChangeLink>();

    private RuleChange RuleChangePrefab {
        get {
            RuleChangeLink link = this.agentObject;
            if(link != null) {
                return link.Resolve();
            }
            return null;
        }
    }

    protected override string info {
        get {
            return "Add " + agentInfo + " Rule Change\n(Create from Prefab)\nStore in " + this.m_target;
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        RuleChange ruleChange = null;
        RuleChange ruleChangePrefab = this.RuleChangePrefab;
        if (ruleChangePrefab != null) {
            ruleChange = RuleChange.Create(ruleChangePrefab, null);
            PlayerRuleChanges.Equip(ruleChange);
        }
        // Runs even when no prefab resolves, so the target then receives a link wrapping null
        // rather than keeping its old value.
        m_target.value = new RuleChangeLink(ruleChange);
        EndAction();
    }
}
