using System;
using NodeCanvas.Framework;

namespace Fentera.Data
{
    // A trial outcome's state (TrialOutcome.Save / Load): which outcome, its difficulty and its blackboard.
    [Serializable]
    public class TrialOutcomeData
    {
        public string Id;
        /// <summary>
        /// The outcome's own difficulty, apart from the trial's TrialData.Difficulty.
        /// </summary>
        public int Difficulty;
        public BlackboardData BlackboardData;
    }
}
