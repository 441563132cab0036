using System;

namespace Fentera.Data
{
    // The outcome of the last challenge played, kept in the profile for the challenge map: which challenge,
    // the gold token won for it (its owner's id, empty for none), and whether a silver token was won.
    [Serializable]
    public class ChallengeResultData
    {
        public string ChallengeId;
        public string GoldTokenId;
        public bool SilverToken;

        public ChallengeResultData()
        {
        }

        /// <summary>
        /// Only the challenge is set; GoldTokenId stays null and SilverToken false.
        /// </summary>
        public ChallengeResultData(string a_challengeId)
        {
            ChallengeId = a_challengeId;
        }
    }
}
