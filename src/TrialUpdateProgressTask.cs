/*
 * Asks a TrialCard to run its progress update and keeps the task running until the card calls
 * Complete, which ends the action. If the card is not a TrialCard, the task ends immediately.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Trials")]
[Name("Update Trial Progress")]
public class TrialUpdateProgressTask : ActionTaskCard
{
	public TrialUpdateProgressTask()
	{
	}

	protected override string info
	{
		get
		{
			return string.Format("Update Trial Progress {0}", this.agentInfo);
		}
	}

	public override IEnumerable<string> IconNames
	{
		get
		{
			yield return "task_trial";
			yield break;
		}
	}

	protected override void OnExecute()
	{
		TrialCard trialCard = base.Card as TrialCard;
		if (trialCard != null)
		{
			trialCard.RunTrialUpdateProgress(new Action(this.Complete));
		}
		else
		{
			this.Complete();
		}
	}

	private void Complete()
	{
		base.EndAction();
	}
}
