using System;

namespace Fentera.Data
{
    // The saved state of a companion card (CompanionCard.Save / Load): its stats and how long it is disabled.
    [Serializable]
    public class CompanionCardData : CardData
    {
        public CompanionStatsData StatsData;
        public int DisabledSteps;
        public int DisabledCounter;

        public CompanionCardData()
        {
        }

        /// <summary>
        /// Takes a plain CardData too: then only the base fields are copied, StatsData stays null
        /// and the counters 0. StatsData is shared, not copied.
        /// </summary>
        public CompanionCardData(CardData a_data) : base(a_data)
        {
            CompanionCardData data = a_data as CompanionCardData;
            if (data != null)
            {
                StatsData = data.StatsData;
                DisabledSteps = data.DisabledSteps;
                DisabledCounter = data.DisabledCounter;
            }
        }
    }
}
