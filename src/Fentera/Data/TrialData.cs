using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // A trial's state in a run in progress (Trial.Save / Load): its outcomes, difficulty, dealer cards (by
    // instance id) and the string keys of its boss's names and description.
    [Serializable]
    public class TrialData
    {
        public TrialOutcomeData SuccessOutcomeData;
        public TrialOutcomeData FailureOutcomeData;
        /// <summary>
        /// The trial's difficulty; each outcome keeps its own.
        /// </summary>
        public int Difficulty;
        /// <summary>
        /// Dealer cards by instance id, in the order saved.
        /// </summary>
        public List<string> DealerCards = new List<string>();
        public string BossNameShortKey;
        public string BossNameLongKey;
        public string BossDescKey;
    }
}
