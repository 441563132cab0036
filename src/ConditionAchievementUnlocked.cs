/*
 * True only when an AchievementManager exists and its last unlocked id equals m_achievementId.
 */
using UnityEngine;

public class ConditionAchievementUnlocked : Condition
{
    [SerializeField] private string m_achievementId;

    public override bool Check()
    {
        return AchievementManager.Instance && AchievementManager.Instance.LastUnlockedId == m_achievementId;
    }
}
