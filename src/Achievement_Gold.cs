/*
 * Unlocks when the player's Gold stat reaches m_value, checked whenever CheckCompletion runs and
 * on every int stat update.
 */
using UnityEngine;

public class Achievement_Gold : Achievement
{
	[SerializeField]
	private int m_value;

	public override void Load()
	{
		base.Load();

		Stat<int>.OnStatUpdated += OnGoldUpdated;
	}

	public override void Unload()
	{
		Stat<int>.OnStatUpdated -= OnGoldUpdated;

		base.Unload();
	}

	protected override void CheckCompletion()
	{
		var player = Player.Instance;
		if (player != null && CheckStat(player))
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}

	private void OnGoldUpdated(Stat<int> a_stat, StatModification a_mod, int a_diff)
	{
		var player = Player.Instance;
		// Every int stat fires this event, so the reference comparison keeps only updates to this
		// player's Gold.
		if (player != null && a_stat == player.Gold && CheckStat(player))
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}

	private bool CheckStat(Player a_player)
	{
		return a_player.Gold.Get() >= m_value;
	}
}
