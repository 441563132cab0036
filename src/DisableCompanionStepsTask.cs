/*
 * Changes the companion card's DisabledSteps, then ends: Add adds m_value and Set overwrites it.
 * OnValidate binds the agent to the Card Table blackboard's CompanionCard variable when neither a
 * card nor an override exists.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;

[Name("Disable Companion (Steps)")]
[Category("Companions")]
public class DisableCompanionStepsTask : ActionTaskCompanionCard
{
	public enum OperationType
	{
		Add,
		Set
	}

	[SerializeField]
	[HideInInspector]
	public OperationType m_operation;

	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_value = new BBParameter<int>();

	protected override string info
	{
		get
		{
			switch (m_operation)
			{
			case OperationType.Add:
				return "Disable Companion for " + m_value + " additional steps";
			case OperationType.Set:
				return "Set Companion Disabled Steps to " + m_value;
			default:
				throw new ArgumentOutOfRangeException();
			}
		}
	}

	protected override void OnValidate(ITaskSystem newOwnerSystem)
	{
		base.OnValidate(newOwnerSystem);
		if ((bool)Card)
		{
			return;
		}
		if (OverrideAgent != null && !OverrideAgent.isNull)
		{
			return;
		}
		AgentIsOverride = true;
		OverrideAgent.useBlackboard = true;
		GlobalBlackboard globalBlackboard = GlobalBlackboard.Find("Card Table");
		Variable variable = globalBlackboard.GetVariable("CompanionCard");
		OverrideAgent.name = string.Concat(globalBlackboard.name, "/", variable.name);
	}

	protected override void OnExecute()
	{
		CompanionCard card = Card;
		if ((bool)card)
		{
			switch (m_operation)
			{
			case OperationType.Add:
				// With DisabledSteps at 2 and m_value at 3, Add gives 5 and Set gives 3.
				card.DisabledSteps += m_value.value;
				break;
			case OperationType.Set:
				card.DisabledSteps = m_value.value;
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
		}
		// The task ends even when no companion card resolves.
		EndAction();
	}
}
