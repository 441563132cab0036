/*
 * Shows the player's Gold stat as a card, building its effect names from pieces and tagging
 * changes with the gold category.
 */
using UnityEngine;

public class GoldStatCard : IntStatCard
{
	#region Properties
	public override IStat<int> Stat
	{
		get { return Player.Instance.Gold; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Example: gaining 3 gold in combat gives gold_gain_combat_small, and gaining 10 outside
	/// combat gives gold_gain. Any diff under 5 counts as small.
	/// </summary>
	protected override string GetGainEffect(int a_diff)
	{
		string suffix = "gold_gain";
		if (CombatEncounter.Instance != null)
		{
			suffix += "_combat";
		}

		if (a_diff < 5)
		{
			suffix += "_small";
		}
		return suffix;
	}

	protected override string GetLoseEffect(int a_diff)
	{
		string suffix = "gold_lose";
		if (CombatEncounter.Instance != null)
		{
			suffix += "_combat";
		}

		if (a_diff < 5)
		{
			suffix += "_small";
		}
		return suffix;
	}

	protected override Change GetChange(int a_diff)
	{
		Change change = base.GetChange(a_diff);

		if (change != null)
		{
			change.Category = FloatingText.Category.GoldStat;
		}

		return change;
	}
	#endregion
}
