/*
 * Instantiates the configured achievement prefabs as children of this object when it starts, calls
 * Load on each, then raises the static OnAchievementsLoaded event so listeners can run their first
 * completion checks. The instanced array stays parallel to the prefab array, so an index means the
 * same slot in both, and a null prefab leaves a null slot. The other methods read that array or
 * apply Load, Unload or a completion check to every non-null entry. Before loading, or in a dev
 * run, the array is null and they return zero or null, or do nothing.
 */
using System.Linq;
using UnityEngine;

public class AchievementLoader : MonoBehaviour
{
    /// <summary>
    /// Prefab templates; the live copies are kept in m_instancedAchievements.
    /// </summary>
    [SerializeField] private Achievement[] m_achievements = null;
    private Achievement[] m_instancedAchievements = null;

    /// <summary>
    /// Static, so a subscriber must attach before this loader's Start runs in order to hear it.
    /// </summary>
    public static AchievementsLoadedDelegate OnAchievementsLoaded;
    public delegate void AchievementsLoadedDelegate();

    public Achievement[] Achievements
    {
        get
        {
            return m_instancedAchievements;
        }
    }

    public Achievement[] AchievementPrefabs
    {
        get
        {
            return m_achievements;
        }
        set
        {
            m_achievements = value;
        }
    }

    private void Start()
    {
        LoadAchievements();
    }

    private void LoadAchievements()
    {
        // In a dev run nothing is instantiated and the event is not raised, leaving Achievements
        // null.
        if(Game.IsDevRun)
        {
            return;
        }

        m_instancedAchievements = new Achievement[m_achievements.Length];

        for (int i = 0; i < m_achievements.Length; i++)
        {
            if (m_achievements[i] == null)
            {
                continue;
            }
            Achievement achievement = ObjectUtils.Instantiate<Achievement>(m_achievements[i], transform, true);
            achievement.Load();
            m_instancedAchievements[i] = achievement;
        }

        if (OnAchievementsLoaded != null)
        {
            OnAchievementsLoaded();
        }
    }

    public int GetAchievementCount()
    {
        return (m_instancedAchievements == null) ? 0 : m_instancedAchievements.Length;
    }

    public Achievement GetAchievementFromBaseId(string baseId)
    {
        if (m_instancedAchievements == null)
            return null;

        // Linear search by string Id that skips null slots; returns null when nothing matches.
        return m_instancedAchievements.FirstOrDefault(ach => ach != null && ach.Id == baseId);
    }

    public Achievement GetAchievement(int index)
    {
        if (m_instancedAchievements == null || index >= m_instancedAchievements.Length || index < 0)
        {
            return null;
        }

        return m_instancedAchievements[index];
    }

    public void RefreshStats()
    {
    }

    public void ResetAchievements()
    {
        if (m_instancedAchievements != null)
        {
            foreach (Achievement achievement in m_instancedAchievements)
            {
                if (achievement == null)
                    continue;
                // Clears the unlocked flag before Load runs again, so the achievement is reloaded
                // from a locked state.
                achievement.IsUnlocked = false;
                achievement.Load();
            }
		}
    }

    public void UnloadAllAchievements()
    {
        if (m_instancedAchievements != null)
        {
            foreach (Achievement achievement in m_instancedAchievements)
            {
                if (achievement == null)
                    continue;
                achievement.Unload();
            }
        }
    }

    public void UnloadCompletedAchievements()
    {
        if (m_instancedAchievements != null)
        {
            foreach (Achievement achievement in m_instancedAchievements)
            {
                if (achievement != null && achievement.IsUnlocked)
                {
                    achievement.Unload();
                }
            }
        }
    }

    public void InitialCheckCompletion()
    {
        if (m_instancedAchievements != null)
        {
            foreach (Achievement achievement in m_instancedAchievements)
            {
                if (achievement == null)
                    continue;
                achievement.InitialCheckCompletion();
            }
        }
    }
}
