using System;

namespace Fentera.Data
{
    // How many runs were played of a challenge with a companion (ScoreUtils.SaveRun counts them).
    [Serializable]
    public class ScoreHistoryData
    {
        public string ChallengeCard;
        public string CompanionCard;
        // A CompanionType mask as an int.
        public int CompanionType;
        /// <summary>
        /// Runs played so far for this challenge, companion and companion type.
        /// </summary>
        public int Attempts;
    }
}
