using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Companions")]
[Name("Step Companion")]
public class StepCompanionTask : ActionTaskCompanionCard
{
	// O V E R R I D E   M E T H O D S ==========================================

	protected override void OnValidate(ITaskSystem newOwnerSystem)
	{
		base.OnValidate(newOwnerSystem);

		// Auto bind companion from the blackboard.
		if (Card == null)
		{
			// With no card and no agent set, the agent is bound to the CompanionCard variable on
			// the "Card Table" global blackboard.
			if (OverrideAgent == null || OverrideAgent.isNull)
			{
				AgentIsOverride = true;
				OverrideAgent.useBlackboard = true;
				GlobalBlackboard gbb = GlobalBlackboard.Find("Card Table");
				Variable variable = gbb.GetVariable("CompanionCard", null);
				OverrideAgent.name = gbb.name + "/" + variable.name;
			}
		}
	}

	protected override void OnExecute()
	{
		CompanionCard card = Card;
		if (card != null)
		{
			card.Step();
		}

		// The action ends whether or not a companion card was found to step.
		EndAction();
	}
}
