/*
 * Tracks, per faction, how far the session has moved through that faction's tier list, using the
 * FactionRuleChangeConfig components on the same GameObject. ResetData builds one entry per
 * distinct faction with index -1. Load rebuilds those entries and copies saved indices onto
 * factions that still have a config, while Save writes faction and index pairs back out. A request
 * to apply a tier goes through the config's bounds check before the stored index moves. The static
 * Instance points at the most recently awakened component and is cleared when any of them is
 * destroyed.
 */
using System.Collections.Generic;
using Fentera.Data;
using UnityEngine;

public class FactionRuleChanges : MonoBehaviour
{
    private static FactionRuleChanges m_instance;
    public static FactionRuleChanges Instance { get { return m_instance; } }

    public class SessionData
    {
        public FactionRuleChangeConfig Config;
        /// <summary>
        /// -1 means no tier has been applied yet, so the first ApplyNextRuleChanges targets tier 0.
        /// </summary>
        public int Index = -1;

        public SessionData(FactionRuleChangeConfig a_config)
        {
            Config = a_config;
        }
    };

    private List<SessionData> m_sessionData = new List<SessionData>();

    private void Awake()
	{
        // The last component to wake up becomes Instance; OnDestroy clears it without checking
        // which component it holds.
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public List<FactionRuleChangeData> Save()
    {
        List<FactionRuleChangeData> data = new List<FactionRuleChangeData>();
        for(int i = 0; i < m_sessionData.Count; ++i)
        {
            SessionData sessionData = m_sessionData[i];
            FactionRuleChangeData factionRuleChangeData = new FactionRuleChangeData();
            // The faction is saved as its integer enum value and Load casts it back, so saved data
            // depends on the numeric values of CreatureType.
            factionRuleChangeData.Faction = (int)sessionData.Config.Faction;
            factionRuleChangeData.Index = sessionData.Index;
            data.Add(factionRuleChangeData);
        }
        return data;
    }

    public void Load(List<FactionRuleChangeData> a_data)
    {
        // Rebuilding first means factions missing from the saved list keep index -1, and saved
        // factions with no matching config are dropped without a log.
        ResetData();
        for(int i = 0; i < a_data.Count; ++i)
        {
            FactionRuleChangeData factionRuleChangeData = a_data[i];
            SessionData sessionData = GetSessionData((CreatureType)factionRuleChangeData.Faction);
            if (sessionData != null)
            {
                sessionData.Index = factionRuleChangeData.Index;
            }
        }
    }

    public void ResetData()
    {
        m_sessionData = new List<SessionData>();
        FactionRuleChangeConfig[] configs = GetComponents<FactionRuleChangeConfig>();
        for (int i = 0; i < configs.Length; ++i)
        {
            FactionRuleChangeConfig config = configs[i];
            // A second config for a faction already seen is logged and skipped, so the first one
            // returned by GetComponents is the one used.
            SessionData sessionData = GetSessionData(config.Faction);
            if (sessionData != null)
            {
                Debug.LogError("Multiple Faction Rule Change Configs found for " + config.Faction);
                continue;
            }
            sessionData = new SessionData(config);
            m_sessionData.Add(sessionData);
        }
    }

    private SessionData GetSessionData(CreatureType a_faction)
    {
        for(int i = 0; i < m_sessionData.Count; ++i)
        {
            SessionData sessionData = m_sessionData[i];
            if(sessionData.Config.Faction == a_faction)
            {
                return sessionData;
            }
        }
        return null;
    }

    public void ApplyNextRuleChanges(CreatureType a_faction)
    {
        SessionData sessionData = GetSessionData(a_faction);
        if (sessionData != null)
        {
            // Example: with Index 0 the next tier is 1; if the config has only one tier,
            // CanApplyRuleChanges(1) is false and nothing changes.
            int nextIndex = sessionData.Index + 1;
            ApplyRuleChanges(sessionData, nextIndex);
        }
        else
        {
            Debug.LogError("Unable to find Faction Rule Change Config for " + a_faction);
        }
    }

    public void ApplyRuleChanges(CreatureType a_faction, int a_index)
    {
        SessionData sessionData = GetSessionData(a_faction);
        if (sessionData != null)
        {
            ApplyRuleChanges(sessionData, a_index);
        }
        else
        {
            Debug.LogError("Unable to find Faction Rule Change Config for " + a_faction);
        }
    }

    private void ApplyRuleChanges(SessionData a_sessionData, int a_index)
    {
        // The index is stored only when the tier exists, so a refused request leaves progress
        // unchanged.
        if (a_sessionData.Config.CanApplyRuleChanges(a_index))
        {
            a_sessionData.Index = a_index;
            a_sessionData.Config.ApplyRuleChangeTier(a_sessionData.Index);
        }
    }

    public bool CanApplyNextRuleChanges(CreatureType a_faction)
    {
        SessionData sessionData = GetSessionData(a_faction);
        if (sessionData != null)
        {
            int nextIndex = sessionData.Index + 1;
            return sessionData.Config.CanApplyRuleChanges(nextIndex);
        }
        else
        {
            Debug.LogError("Unable to find Faction Rule Change Config for " + a_faction);
        }
        return false;
    }

    public int GetSessionIndex(CreatureType a_faction)
    {
        SessionData sessionData = GetSessionData(a_faction);
        if (sessionData != null)
        {
            return sessionData.Index;
        }
        else
        {
            Debug.LogError("Unable to find Faction Rule Change Config for " + a_faction);
        }
        // An unknown faction logs an error and returns 0, the same value a faction on tier 0
        // returns.
        return 0;
    }
}
