/*
 * Base action that hands the source of the owning encounter to a subclass, and skips that step
 * when the agent is not an Encounter.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

public abstract class GetEncounterSourceTask : ActionTask
{
	protected abstract void ProcessEncounterSource(IEncounterSource a_encounterSource);

	protected override void OnExecute()
	{
		base.OnExecute ();

		var encounter = ownerSystem.agent.Component as Encounter;
		if (encounter != null)
		{
			ProcessEncounterSource(encounter.Source);
		}

		EndAction();
	}
}
