/*
 * Unlocks when a combat encounter completes while the player is still alive with health at or
 * below m_health.
 */
using UnityEngine;

public class Achievement_CloseShave : Achievement
{
    [SerializeField]
    private float m_health = 10f;

    public override void Load()
    {
        base.Load();
        CombatEncounter.OnComplete += OnCombatCompleted;
    }

    public override void Unload()
    {
        CombatEncounter.OnComplete -= OnCombatCompleted;
        base.Unload();
    }

    private void OnCombatCompleted(CombatEncounter a_combatEncounter)
    {
        float health = Player.Instance.Health.Get();
        // With m_health 10, a health of 10 unlocks, 10.5 does not, and 0 does not.
        if (health <= 0f || health > m_health)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
