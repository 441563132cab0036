/*
 * Passes when the agent's AddonLink resolves to an addon that reports itself available; an
 * unresolved link fails. OnCheckPossibility simply defers to the base implementation.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name( "Has Addon" )]
public class ConditionTaskHasAdon : ConditionTask<AddonLink>
{
	#region Properties

	protected override string info
	{
		get
		{
			return "Player has " + agentInfo + " Addon";
		}
	}

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		Addon addon = agentObject.Resolve();
		return addon != null && addon.IsAvailable();
	}

	protected override bool OnCheckPossibility()
	{
		return base.OnCheckPossibility();
	}

	#endregion // Methods
}
