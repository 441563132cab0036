using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The score of one run: for which challenge and companion, and the scored items of each category
    // (a ScoreCategoryEnum as an int). ScoreUtils adds them up.
    [Serializable]
    public class ScoreData
    {
        public string ChallengeCard;
        public string CompanionCard;
        // A CompanionType mask as an int.
        public int CompanionType;
        /// <summary>
        /// A category missing from the dictionary has no scored items.
        /// </summary>
        public Dictionary<int, List<ScoreItemData>> Scores = new Dictionary<int, List<ScoreItemData>>();
    }
}
