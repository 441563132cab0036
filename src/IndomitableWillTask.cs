/*
 * Sets the agent's float value to one minus the player's current health, e.g. health 7 gives -6,
 * then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using static UnityEngine.Mathf;

[Category("Bespoke"), Name("Indomitable Will")]
public class IndomitableWillTask : ActionTask
{
	protected override void OnExecute()
	{
		FloatAgent floatAgent = agent.Component as FloatAgent;
		floatAgent.Set((-Player.Instance.Health.Get()) + 1f);
		EndAction();
	}
}
