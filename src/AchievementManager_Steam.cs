/*
 * Steam-backed variant of the achievement manager. After the base start-up it registers Steamworks
 * callbacks, and Update requests the user's stats once Steam is initialised. The received-stats
 * callback copies Steam's unlock states onto the achievements and Steam's stat values into the
 * stat manager, then marks the initial download done. After that, each stats update sets a flag
 * that makes Update push every stat to Steam and store them, repeating on later frames until
 * StoreStats reports success. The base initial completion check and profile stat writes are
 * replaced, so Steam is the source of unlock and stat state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public class AchievementManager_Steam : AchievementManager
{
    /// <summary>
    /// Starts true so Update sends no request before Start has set the game id and registered the
    /// callbacks; Start clears it.
    /// </summary>
    bool m_requestedStats = true;
    /// <summary>
    /// Set by OnStatsUpdated after the first download and cleared once StoreStats succeeds.
    /// </summary>
    bool m_storeStats;

    CGameID m_gameId;
    /// <summary>
    /// Keeps OnStatsUpdated from pushing local values to Steam before Steam's own values have been
    /// read.
    /// </summary>
    bool m_initalStatsDownloaded;

    protected Callback<UserStatsReceived_t> m_userStatsRecieved;
    protected Callback<UserStatsStored_t> m_userStatsStored;
    protected Callback<UserAchievementStored_t> m_userAchievementStored;

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialised)
            return;

        // Unity's destroyed-object check, since callbacks can arrive after this component is
        // destroyed.
        if (!this)
            return;

        Debug.Log("On User Stats Recieved");

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_gameId == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Recieved stats and achievements from Steam");

                int achievementCount = GetAchievementCount();
                for (int i = 0; i < achievementCount; i++)
                {
                    Achievement achievement = GetAchievement(i);
                    if (achievement == null)
                        continue;
                    bool isAchieved;
                    // IsUnlocked takes the out value even when the call fails; only a successful
                    // read of an achieved state calls Unlock.
                    bool success = SteamUserStats.GetAchievement(achievement.SteamId, out isAchieved);
                    achievement.IsUnlocked = isAchieved;

                    if (success)
                    {
                        if (achievement.IsUnlocked)
                        {
                            achievement.Unlock();
                        }
                    }
                    else
                    {
                        Debug.LogWarning(name + ": SteamUserStats.GetAchievement failed for achievement " + achievement.Id, this);
                    }
                }

                List<Stat> stats = StatManager.Instance.Stats;
                for (int i = 0; i < stats.Count; i++)
                {
                    int value = 0;
                    if (SteamUserStats.GetStat(stats[i].name, out value))
                    {
                        // Counts are assigned directly, not through SetStatValue, so no
                        // OnStatsUpdated is raised and nothing is sent back to Steam.
                        stats[i].count = value;
                    }
                }

                // From here on stat updates are forwarded to Steam.
                m_initalStatsDownloaded = true;
                RefreshStats();
            }
            else
            {
                Debug.Log(name + ": Request stats failed, " + pCallback.m_eResult, this);
            }
        }
    }

    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        if (!SteamManager.Initialised)
            return;

        if (!this)
            return;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_gameId == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log(name + ": StoreStats success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_gameId;
                // Reuses the received-stats path, which reads every achievement and stat back from
                // Steam.
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.LogWarning(name + ": StoreStats failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnUserAchievementStored(UserAchievementStored_t pCallback)
    {
        if (!SteamManager.Initialised)
            return;

        if (!this)
            return;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_gameId == pCallback.m_nGameID)
        {
            // A max progress of zero marks a full unlock notification; otherwise the callback
            // reports progress as current over max.
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }

    protected override IEnumerator Start()
    {
        // Waits for the base coroutine, so the loader and stat manager exist before any callback
        // can reach them.
        yield return StartCoroutine(base.Start());

        m_gameId = new CGameID(SteamUtils.GetAppID());

        m_userStatsRecieved = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_userAchievementStored = Callback<UserAchievementStored_t>.Create(OnUserAchievementStored);

        // Clearing the request flag lets Update send the first stats request.
        m_requestedStats = false;
        m_storeStats = false;
    }

    protected override void OnDestroy()
    {
        if (SteamManager.Initialised)
        {
            m_userStatsRecieved.Unregister();
            m_userStatsStored.Unregister();
            m_userAchievementStored.Unregister();
        }
    }

    private void Update()
    {
        if (!m_requestedStats)
        {
            // is Steam loaded? if so, request our current stats
            if (SteamManager.Initialised)
            {
                // Stays false and is retried next frame if the request could not be sent.
                m_requestedStats = SteamUserStats.RequestCurrentStats();
                Debug.Log("Requesting Stats: " + m_requestedStats);
            }
        }

        if (m_storeStats)
        {
            List<Stat> stats = StatManager.Instance.Stats;
            Debug.Log("Store Steam Stats");

            for (int i = 0; i < stats.Count; i++)
            {
                SteamUserStats.SetStat(stats[i].name, stats[i].count);
            }

            // If StoreStats returns false the flag stays set and the whole push repeats next
            // frame.
            m_storeStats = !SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Left empty so no local completion check runs; unlock state comes from the received-stats
    /// callback instead.
    /// </summary>
    protected override void OnAchievementsLoaded()
    {
    }

    protected override void OnStatsUpdated()
    {
        // Unlike the base, nothing is written to the profile; this only schedules a store to
        // Steam, and only after the initial download.
        if (m_initalStatsDownloaded)
        {
            m_storeStats = true;
        }
    }

    public override void ResetAchievements()
    {
        if (SteamManager.Initialised)
        {
            // Local achievements are reset and reloaded first, then Steam's stats and achievements
            // are cleared.
            base.ResetAchievements();

            // tell user stats to reset all of the request achievements (pass true if you wish to restart a level for example)
            SteamUserStats.ResetAllStats(true);
            // request the stats again, as resetting doesn't reset the local values
            m_requestedStats = false;
        }
    }
}
