/*
 * Unlocks when one use of a weapon ability, wielded with the configured handedness, destroys at
 * least the target number of destroyables. Kills are grouped by the ability's Used value, so a
 * different use starts the tally over, and the start of each combat encounter clears both the
 * tally and the remembered use.
 */
using Fentera;
using UnityEngine;

public class Achievement_WeaponAbilityMultiKill : Achievement
{
    [SerializeField]
    private Handedness m_weaponHandedness = Handedness.None;
    private int m_count = 0;
    [SerializeField]
    private int m_targetCount = 2;
    /// <summary>
    /// -1 means no use has been seen, so the first qualifying kill resets the tally and starts
    /// counting.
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
        Ability ability = CombatUtils.GetTopContainer(a_container) as Ability;
        if (ability != null)
        {
            if (ability.Category == CombatCategory.Ability)
            {
                Weapon weapon = ability.GetComponent<Weapon>();
                if (weapon != null)
                {
                    if (weapon.Ref != null)
                    {
                        if (weapon.Ref.Handedness == m_weaponHandedness)
                        {
                            if (m_abilityUse != ability.Used)
                            {
                                // reset the count if a different ability than earlier was being used
                                m_abilityUse = ability.Used;
                                m_count = 0;
                            }

                            // With the default target of 2, a second kill from the same use
                            // unlocks; a kill from a new use resets to 0 and then counts 1.
                            m_count++;
                            if (m_count >= m_targetCount)
                            {
                                AchievementManager.Instance.UnlockAchievement(this);
                            }
                        }
                    }
                }
            }
        }
    }

    private void OnCombatStarted(CombatEncounter a_combatEncounter)
    {
        m_abilityUse = -1;
        m_count = 0;
    }
}
