/*
 * Unlocks once a chance card, a pendulum and a wheel spin have each ended with an Unknown or
 * Success result within the same challenge. The three marks are flags 0, 1 and 2 of one int kept
 * in transient stat data under StatName, and every write through Flags runs CheckCompletion again.
 * Completing a challenge writes zero, clearing all marks.
 */
using UnityEngine;

public class Achievement_JackOfAllTrades : Achievement
{
	public override void Load()
	{
		base.Load();

		ChanceCardTask.OnCompleted += OnChanceCompleted;
		PendulumTask.OnCompleted += OnPendulumCompleted;
		WheelSpinTask.OnCompleted += OnWheelCompleted;

		ChallengeManager.OnChallengeCompleted += OnChallengeCompleted;
	}

	public override void Unload()
	{
		ChanceCardTask.OnCompleted -= OnChanceCompleted;
		PendulumTask.OnCompleted -= OnPendulumCompleted;
		WheelSpinTask.OnCompleted -= OnWheelCompleted;

		ChallengeManager.OnChallengeCompleted -= OnChallengeCompleted;

		base.Unload();
	}

	protected override void CheckCompletion()
	{
		if (Chance && Pendulum && Wheel)
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}

	/// <summary>
	/// Each flag setter reads the whole int, changes one flag and writes it back, so the other
	/// flags are kept.
	/// </summary>
	private int Flags
	{
		get
		{
			return TransientStatKeyData.GetInt(StatName, 0);
		}
		set
		{
			TransientStatKeyData.SetInt(StatName, value);
			CheckCompletion();
		}
	}

	private bool Chance
	{
		get
		{
			return LogicUtils.GetFlag(Flags, 0);
		}
		set
		{
			int flags = Flags;
			LogicUtils.SetFlag(ref flags, 0, value);
			Flags = flags;
		}
	}

	private bool Pendulum
	{
		get
		{
			return LogicUtils.GetFlag(Flags, 1);
		}
		set
		{
			int flags = Flags;
			LogicUtils.SetFlag(ref flags, 1, value);
			Flags = flags;
		}
	}

	private bool Wheel
	{
		get
		{
			return LogicUtils.GetFlag(Flags, 2);
		}
		set
		{
			int flags = Flags;
			LogicUtils.SetFlag(ref flags, 2, value);
			Flags = flags;
		}
	}

	private void OnChanceCompleted(ChanceCardTask a_task)
	{
		var result = a_task.Result as ChanceCard;
		// Once the mark is set, later results are skipped and cause no further writes.
		if (Chance == false && result != null)
		{
			if (result.ChanceType == ChanceType.Unknown || result.ChanceType == ChanceType.Success)
			{
				Chance = true;
			}
		}
	}

	private void OnPendulumCompleted(PendulumTask a_task)
	{
		if (Pendulum == false)
		{
			if (a_task.Result == ChanceType.Unknown || a_task.Result == ChanceType.Success)
			{
				Pendulum = true;
			}
		}
	}

	private void OnWheelCompleted(WheelSpinTask a_task)
	{
		// A result that is not a chance card leaves the wheel mark unset.
		var result = a_task.Result as ChanceCard;
		if (Wheel == false && result != null)
		{
			if (result.ChanceType == ChanceType.Unknown || result.ChanceType == ChanceType.Success)
			{
				Wheel = true;
			}
		}
	}

	private void OnChallengeCompleted(Challenge a_challenge)
	{
		Flags = 0;
	}
}
