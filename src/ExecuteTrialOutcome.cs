/*
 * Runs the outcome of the agent card when it is a TrialCard and ends from the outcome callback;
 * any other card, or none, ends the task at once.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Trials")]
[Name("Execute Trial Outcome")]
public class ExecuteTrialOutcome : ActionTaskCard
{
	public override IEnumerable<string> IconNames
	{
		get
		{
			yield return "task_trial";
		}
	}

	protected override string info
	{
		get 
		{			
			return "Execute Trial Outcome on " + agentInfo;
		}
	}

	protected override void OnExecute()
	{
		TrialCard trialCard = Card as TrialCard;
		if (trialCard != null)
		{
			trialCard.ExecuteTrialOutcome(OnOutcomeComplete);
		}
		else
		{
			OnOutcomeComplete(null);
		}
	}

	private void OnOutcomeComplete(TrialOutcome a_outcome)
	{
		EndAction();
	}
}
