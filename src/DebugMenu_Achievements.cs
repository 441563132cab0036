/*
 * Supplies debug-menu entries for achievements: a reset action, plus one generated toggle per
 * achievement that shows its name, its locked state and, if it tracks progress, a percentage.
 * Choosing an entry relocks an unlocked achievement directly or unlocks a locked one through
 * AchievementManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fentera;

public class DebugMenu_Achievements : MonoBehaviour
{
	private const string k_category = "Achievements";

	[Fentera.Debug("Reset", "Reset All Achievements")]
	[Fentera.DebugCategory(k_category)]
	static void ResetAllAchievements()
	{
		AchievementManager achievementManager = AchievementManager.Instance;
		if (achievementManager != null)
		{
			achievementManager.ResetAchievements();
		}
	}

    [Fentera.DynamicDebugMethodSupplier(k_category)]
	public static List<DynamicDebugMethod> GetAchievements()
	{
		List<DynamicDebugMethod> debugAchievements = new List<DynamicDebugMethod>();

		AchievementManager achievementManager = AchievementManager.Instance;
		// A missing manager or achievement array yields an empty list rather than null, and null
		// entries in the array are skipped.
		if (achievementManager == null)
		{
			return debugAchievements;
		}

		Achievement[] achievements = achievementManager.Achievements;
		if (achievements == null)
		{
			return debugAchievements;
		}

		for (int i = 0; i < achievements.Length; i++)
		{
			Achievement achievement = achievements[i];
			if (achievement == null)
			{
				continue;
			}

			bool isUnlockedBoolVal = achievement.IsUnlocked;
			string actionText = isUnlockedBoolVal ? "Lock" : "Unlock";
			int progress = achievement.Progress;
			string infoText = String.Empty;
			if (achievement.HasProgress)
			{
				infoText = String.Format("{0} is currently {1} ({2}% complete)", achievement.Name, isUnlockedBoolVal ? "Unlocked" : "Locked", progress);
			}
			else
			{
				infoText = String.Format("{0} is currently {1}", achievement.Name, isUnlockedBoolVal ? "Unlocked" : "Locked");
			}
			// The lambda captures this iteration's local, so each entry acts on its own
			// achievement. The labels show the state from when the list was built.
			debugAchievements.Add(new DynamicDebugMethod(() => OnAchievementSelected(achievement), actionText, infoText));
		}

		return debugAchievements;
	}

	private static void OnAchievementSelected(Achievement a_achievement)
	{
		// Locking sets the flag on the achievement itself. Unlocking goes through the manager and
		// does nothing if there is no manager instance.
		if (a_achievement.IsUnlocked)
		{
			a_achievement.IsUnlocked = false;
		}
		else
		{
			AchievementManager achievementManager = AchievementManager.Instance;
			if (achievementManager != null)
			{
				achievementManager.UnlockAchievement(a_achievement);
			}
		}
	}
}
