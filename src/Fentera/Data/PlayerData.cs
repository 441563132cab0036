using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The player's state in a run in progress (Player.Save / Load): stats, running totals, the run's score,
    // the shards and tokens won but not yet banked.
    [Serializable]
    public class PlayerData
    {
        public float MaxHealth;
        public float Health;
        public int Food;
        public int Gold;
        public int Fame;
        public int Poison;
        public int PoisonCounter;

        public float DefenceArmour;
        public float DefenceHelm;
        public float DefenceShield;
        public float DefenceRings;
        public float DefenceTotal;

        /// <summary>
        /// Running totals of the run, split by source: eating, fortune, combat and other.
        /// </summary>
        public float TotalHealingEating;
        public float TotalHealingFortune;
        public float TotalHealingCombat;
        public float TotalHealingOther;
        public float TotalDamageEating;
        public float TotalDamageFortune;
        public float TotalDamageCombat;
        public float TotalDamageOther;
        public int TotalFood;
        public int TotalGold;
        public int TotalFame;
        public int EncounterCounter;

        /// <summary>
        /// Starts null; unlike the lists and dictionaries here it is not made when the data is
        /// created.
        /// </summary>
        public ScoreData RunScore;
        public Dictionary<string, List<string>> ShardTypeData = new Dictionary<string, List<string>>();
        public bool ApprenticeCombat;
        public CardData LastShieldCardData;
        /// <summary>
        /// The tokens won but not yet banked, one entry each.
        /// </summary>
        public List<TokenOwnerData> TokenOwnerData = new List<TokenOwnerData>();
        // Whether the challenge's gold token is no longer among the pending tokens.
        public bool GoldTokenLost;
    }
}
