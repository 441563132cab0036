/*
 * Adds one to the global count each time a wheel spin yields a chance card of type Unknown; other
 * results are ignored.
 */
using UnityEngine;

public class Achievement_Grifter : Achievement_GlobalCount
{
	public override void Load()
	{
		base.Load();

		WheelSpinTask.OnCompleted += OnWheelCompleted;
	}

	public override void Unload()
	{
		WheelSpinTask.OnCompleted -= OnWheelCompleted;

		base.Unload();
	}

	private void OnWheelCompleted(WheelSpinTask a_task)
	{
		var result = a_task.Result as ChanceCard;
		if (result != null)
		{
			if (result.ChanceType == ChanceType.Unknown)
			{
				Count++;
			}
		}
	}
}
