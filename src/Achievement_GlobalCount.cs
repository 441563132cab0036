/*
 * Base for achievements that count in global stat data under StatName; every write recomputes
 * Progress and unlocks once the stored count reaches m_targetCount.
 */
using UnityEngine;

public abstract class Achievement_GlobalCount : Achievement
{
	[SerializeField]
	private int m_targetCount;

	public override bool HasProgress { get { return true; } }

	protected int Count
	{
		get
		{
			return GlobalStatKeyData.GetInt(StatName, 0);
		}
		set
		{
			GlobalStatKeyData.SetInt(StatName, value);

			// Example: a count of 3 against a target of 10 gives 30.
			Progress = Mathf.FloorToInt((float)Count / m_targetCount * 100);
			CheckCompletion();
		}
	}

	protected override void CheckCompletion()
	{
		if (Count >= m_targetCount)
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}
}
