using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // What the analytics have gathered in a run in progress (Analytics.Save / Load).
    [Serializable]
    public class AnalyticsData
    {
        /// <summary>
        /// All three start empty rather than null, so a run's data can be added to at once. The
        /// reward deck counts start at 0.
        /// </summary>
        public List<string> EncounterIds = new List<string>();
        public List<AnalyticsTrialOutcomeData> TrialOutcomes = new List<AnalyticsTrialOutcomeData>();
        public AnalyticsRewardDeckData RewardDeckData = new AnalyticsRewardDeckData();
    }

    // How often a trial outcome came up in the run.
    [Serializable]
    public class AnalyticsTrialOutcomeData
    {
        public string Id;
        public int Count;
    }

    // How many cards of each kind went into the reward deck in the run.
    [Serializable]
    public class AnalyticsRewardDeckData
    {
        public int BlessingCount;
        public int EncounterCount;
        public int EquipmentCount;
    }
}
