/*
 * Adds one to the global count each time an enemy target enters a falling scream trigger; other or
 * null targets are ignored.
 */
using UnityEngine;

public class Achievement_LeapOfFaith : Achievement_GlobalCount
{
	public override void Load()
	{
		base.Load();

		FallingScreamTrigger.OnTargetEntered += OnTargetEntered;
	}

	public override void Unload()
	{
		FallingScreamTrigger.OnTargetEntered -= OnTargetEntered;

		base.Unload();
	}

	private void OnTargetEntered(Targetable a_target)
	{
		if (a_target != null && a_target.Team == TeamType.Enemy)
		{
			Count++;
		}
	}
}
