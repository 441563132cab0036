using System;

namespace Fentera.Data
{
    // The tallies of the combats of a challenge run so far (ChallengeStats adds each combat's CombatStats to
    // them), saved with the run: the same tallies as one combat's, summed.
    [Serializable]
    public class ChallengeStatsData : CombatStatsData
    {
    }
}
