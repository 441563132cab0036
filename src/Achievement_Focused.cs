/*
 * Unlocks when a single use of an artifact ability destroys m_targetCount objects, which defaults
 * to 5. The streak is tied to the ability's Used value and is reset at the start of each combat
 * encounter.
 */
using UnityEngine;

public class Achievement_Focused : Achievement
{
    private int m_count;
    [SerializeField]
    private int m_targetCount = 5;
    /// <summary>
    /// A value of -1 means no ability use has been seen yet, so the first artifact kill always
    /// starts a fresh streak.
    /// </summary>
    private int m_abilityUse = -1;

    public override void Load()
    {
        base.Load();
        Destroyable.OnDestroyableDestroyed += OnDestroyableDestroyed;
        CombatEncounter.OnStarted += OnCombatStarted;
    }

    public override void Unload()
    {
        Destroyable.OnDestroyableDestroyed -= OnDestroyableDestroyed;
        CombatEncounter.OnStarted -= OnCombatStarted;
        base.Unload();
    }

    private void OnDestroyableDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        Ability topContainer = CombatUtils.GetTopContainer(a_container) as Ability;
        if (!((Object)topContainer != (Object)null) || topContainer.Category != CombatCategory.Artifact)
            return;
        // A different Used value means a new use of the ability, so the count restarts.
        if (m_abilityUse != topContainer.Used)
        {
            m_abilityUse = topContainer.Used;
            m_count = 0;
        }
        // With the default target of 5, the fifth kill from the same use unlocks.
        if (++m_count < m_targetCount)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }

    private void OnCombatStarted(CombatEncounter a_combatEncounter)
    {
        m_abilityUse = -1;
        m_count = 0;
    }
}
