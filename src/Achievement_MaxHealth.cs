/*
 * Unlocks when the player's MaxHealth value reaches m_value, checked by CheckCompletion and
 * whenever a ModifiableFloat stat updates.
 */
using UnityEngine;

public class Achievement_MaxHealth : Achievement
{
	[SerializeField]
	private int m_value;

	public override void Load()
	{
		base.Load();

		Stat<ModifiableFloat>.OnStatUpdated += OnMaxHealthUpdated;
	}

	public override void Unload()
	{
		Stat<ModifiableFloat>.OnStatUpdated -= OnMaxHealthUpdated;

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

	private void OnMaxHealthUpdated(Stat<ModifiableFloat> a_stat, StatModification a_mod, ModifiableFloat a_diff)
	{
		var player = Player.Instance;
		// The event fires for every ModifiableFloat stat, so only updates to this player's
		// MaxHealth are tested.
		if (player != null && a_stat == player.MaxHealth && CheckStat(player))
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}

	private bool CheckStat(Player a_player)
	{
		var maxHealth = a_player.MaxHealth.Get();
		// A null stat value counts as not reached; the float Value is compared with the integer
		// target, so 9.5 against 10 fails.
		return maxHealth != null && maxHealth.Value >= m_value;
	}
}
