using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The tallies of the combats of a challenge run so far (ChallengeStats), saved with the run: the creature
    // type (as int) of each enemy killed.
    [Serializable]
    public class ChallengeStatsData
    {
        /// <summary>
        /// One entry per kill, so a type repeats; count a type by counting its entries.
        /// </summary>
        public List<int> EnemyAIKilled = new List<int>();
    }
}
