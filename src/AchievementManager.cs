/*
 * Scene-wide access point for achievements. Awake publishes the instance, and the Start coroutine
 * waits until a profile exists, subscribes to the loader's and stat manager's static events, then
 * instantiates the loader and stat manager prefabs under this object. Subscribing first lets the
 * loader's Start-time OnAchievementsLoaded reach the handler here, which runs every achievement's
 * initial completion check. Unlocks and progress are forwarded to the current platform, and stat
 * changes are copied into the profile's key data. Most other members delegate to the loader and so
 * need Start to have created it.
 */
using Fentera.Platform;
using System.Collections;
using UnityEngine;

public class AchievementManager : MonoBehaviour, IGlobalSingleton
{
    private static AchievementManager m_instance = null;

    [SerializeField] private AchievementLoader m_achivementLoaderPrefab = null;
    [SerializeField] private StatManager m_statManagerPrefab = null;
    private AchievementLoader m_achievementLoader = null;

    /// <summary>
    /// Set only when an achievement that was not yet unlocked goes through UnlockAchievement.
    /// </summary>
    private string m_lastUnlockedId;

    public static AchievementManager Instance
    {
        get { return m_instance; }
    }

    public string LastUnlockedId
    {
        get { return m_lastUnlockedId; }
    }

    public Achievement[] Achievements
    {
        get
        {
            return (m_achievementLoader != null) ? m_achievementLoader.Achievements : null;
        }
    }

    public void DisableAchievements()
    {
        m_achievementLoader.UnloadAllAchievements();
    }

    public void SetAchievementProgress(Achievement a_achievement, int a_progress)
    {
        PlatformLocator.GetCurrentPlatform().SetAchievementProgress(a_achievement, a_progress);
    }

    public void UnlockAchievement(Achievement a_achievement)
    {
        // The platform is told in both branches; only a first unlock records the id and posts the
        // voice trigger.
        if (!a_achievement.IsUnlocked)
        {
            PlatformLocator.GetCurrentPlatform().UnlockAchievement(a_achievement);
            m_lastUnlockedId = a_achievement.Id;
            Voice.Instance.PostTrigger(Voice.Trigger.AchievementUnlocked);
        }
        else
        {
            PlatformLocator.GetCurrentPlatform().UnlockAchievement(a_achievement);
        }

        // Runs on every call, repeats included, after the platform has been notified.
        a_achievement.Unlock();
    }

    protected void RefreshStats()
    {
        m_achievementLoader.RefreshStats();
    }

    public int GetAchievementCount()
    {
        return m_achievementLoader.GetAchievementCount();
    }

    protected Achievement GetAchievementFromBaseId(string baseId)
    {
        return m_achievementLoader.GetAchievementFromBaseId(baseId);
    }

    public Achievement GetAchievement(int index)
    {
        return m_achievementLoader.GetAchievement(index);
    }

    protected virtual void OnAchievementsLoaded()
    {
        m_achievementLoader.InitialCheckCompletion();
    }

    protected virtual void OnStatsUpdated()
    {
        // Each stat is written under its own name, overwriting whatever the profile held for that
        // key.
        System.Collections.Generic.List<Stat> stats = StatManager.Instance.Stats;
        Fentera.Data.KeyData keyData = ProfileManager.Instance.Profile.KeyData;
        foreach (Stat stat in stats)
        {
            keyData.SetInt(stat.name, stat.count);
        }
    }

    public virtual void ResetAchievements()
    {
        m_achievementLoader.ResetAchievements();
    }

    private void Awake()
    {
        m_instance = this;
    }

    protected virtual IEnumerator Start()
    {
        // Yields one frame at a time until both the profile manager and its profile exist, since
        // stat updates write into the profile.
        while (ProfileManager.Instance == null || ProfileManager.Instance.Profile == null)
        {
            yield return null;
        }

        // Subscribed before the loader is instantiated so the event its Start raises is not
        // missed.
        AchievementLoader.OnAchievementsLoaded += OnAchievementsLoaded;
        StatManager.OnStatsUpdated += OnStatsUpdated;

        if (m_achivementLoaderPrefab != null)
        {
            m_achievementLoader = ObjectUtils.Instantiate<AchievementLoader>(m_achivementLoaderPrefab, transform, true);
        }
        else
        {
            Debug.LogWarning("No achievement loader attached to " + name + ". No achievements will be tracked in this play session");
        }

        if (m_statManagerPrefab != null)
        {
            ObjectUtils.Instantiate<StatManager>(m_statManagerPrefab, transform, true);
        }
        else
        {
            Debug.LogWarning("No Stat Manager prefab attached to " + name + ". This will impact ability to correctly report achievements.");
        }
    }

    protected virtual void OnDestroy()
    {
        // Clears the singleton and detaches both handlers so the static events stop calling a
        // destroyed manager.
        m_instance = null;

        AchievementLoader.OnAchievementsLoaded -= OnAchievementsLoaded;
        StatManager.OnStatsUpdated -= OnStatsUpdated;
    }

    public bool HasInstance
    {
        get { return m_instance != null; }
    }
}
