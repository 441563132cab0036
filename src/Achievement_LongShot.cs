/*
 * Adds one to the global count each time a pendulum task finishes with result Unknown; every other
 * result is ignored.
 */
using UnityEngine;

public class Achievement_LongShot : Achievement_GlobalCount
{
	public override void Load()
	{
		base.Load();

		PendulumTask.OnCompleted += OnPendulumCompleted;
	}

	public override void Unload()
	{
		PendulumTask.OnCompleted -= OnPendulumCompleted;

		base.Unload();
	}

	private void OnPendulumCompleted(PendulumTask a_task)
	{
		if (a_task.Result == ChanceType.Unknown)
		{
			Count++;
		}
	}
}
