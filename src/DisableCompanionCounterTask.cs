/*
 * Adds or removes one disabled count on the companion card that the base class resolves, then
 * ends. When no card resolves and no agent override is set, OnValidate points the agent at the
 * CompanionCard variable of the Card Table global blackboard.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using UnityEngine;

[Name("Disable Companion")]
[Category("Companions")]
public class DisableCompanionCounterTask : ActionTaskCompanionCard
{
	public enum OperationType
	{
		Add,
		Subtract
	}

	[SerializeField]
	[HideInInspector]
	public OperationType m_operation;

	protected override string info
	{
		get
		{
			// Add is displayed as disabling the companion, Subtract as enabling it.
			switch (m_operation)
			{
			case OperationType.Add:
				return "Disable Companion";
			case OperationType.Subtract:
				return "Enable Companion";
			default:
				throw new ArgumentOutOfRangeException();
			}
		}
	}

	/// <summary>
	/// Leaves an existing card or an existing override untouched, and otherwise redirects the agent
	/// to the shared blackboard variable.
	/// </summary>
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
		// With no card, nothing changes but the task still ends.
		if ((bool)card)
		{
			switch (m_operation)
			{
			case OperationType.Add:
				card.AddDisabledCounter();
				break;
			case OperationType.Subtract:
				card.SubtractDisabledCounter();
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
		}
		EndAction();
	}
}
