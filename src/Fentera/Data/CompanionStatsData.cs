using System;

namespace Fentera.Data
{
    // The saved stats of a companion (CompanionStats.Save / Load). MaxHealth is the flat total.
    [Serializable]
    public class CompanionStatsData
    {
        /// <summary>
        /// The current health, saved apart from MaxHealth so a wounded companion loads wounded.
        /// </summary>
        public float Health;
        public float MaxHealth;
    }
}
