/*
 * Holds the tallies of one combat. The copy constructor makes a deep copy of every list and both
 * dictionaries, so changes made to one instance never reach the other.
 */
using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The tallies of the last combat (CombatStats), saved with the run: counts, and for the events that name a
    // creature, the creature type (as int) of each.
    [Serializable]
    public class CombatStatsData
    {
        /// <summary>
        /// This is a float sum, unlike the int counters that follow.
        /// </summary>
        public float PlayerTotalDamage;
        public int PlayerWeaponAbilityUse;
        public int PlayerArtifactAbilityUse;
        public int CompanionAbilityUse;
        public int NumPoisonStacks;
        public int EnemyAISpawned;
        public int FriendlyAISpawned;
        public int EnemyCreatureTypes;
        public bool WasTrapLevel;
        /// <summary>
        /// Each entry is the creature type of one event, so Count is the number of events; repeated
        /// values mean the same creature type was involved more than once.
        /// </summary>
        public List<int> EnemyAIKilled = new List<int>();
        public List<int> FriendlyAIKilled = new List<int>();
        public List<int> PlayerRiposte = new List<int>();
        public List<int> PlayerProneFinisher = new List<int>();
        public List<int> PlayerFlurryFinisher = new List<int>();
        public List<int> PlayerBlockBash = new List<int>();
        public List<int> PlayerArmourBreak = new List<int>();
        public List<int> PlayerHitBy = new List<int>();
        public List<int> PlayerChargedBash = new List<int>();
        public List<int> PlayerCounter = new List<int>();
        public List<int> PlayerReflect = new List<int>();
        public List<int> CompanionProneFinisher = new List<int>();
        /// <summary>
        /// Each key maps to a list of creature types, one entry per kill credited to that key.
        /// </summary>
        public Dictionary<string, List<int>> ItemKillTally = new Dictionary<string, List<int>>();
        public Dictionary<string, List<int>> ItemHitTally = new Dictionary<string, List<int>>();

        public CombatStatsData()
        {
        }

        // A copy that shares no list with the original.
        public CombatStatsData(CombatStatsData a_other)
        {
            // a_other must not be null, because there is no guard here and the first access would
            // throw.
            PlayerTotalDamage = a_other.PlayerTotalDamage;
            PlayerWeaponAbilityUse = a_other.PlayerWeaponAbilityUse;
            PlayerArtifactAbilityUse = a_other.PlayerArtifactAbilityUse;
            CompanionAbilityUse = a_other.CompanionAbilityUse;
            NumPoisonStacks = a_other.NumPoisonStacks;
            EnemyAISpawned = a_other.EnemyAISpawned;
            FriendlyAISpawned = a_other.FriendlyAISpawned;
            EnemyCreatureTypes = a_other.EnemyCreatureTypes;
            WasTrapLevel = a_other.WasTrapLevel;
            EnemyAIKilled = new List<int>(a_other.EnemyAIKilled);
            FriendlyAIKilled = new List<int>(a_other.FriendlyAIKilled);
            PlayerRiposte = new List<int>(a_other.PlayerRiposte);
            PlayerProneFinisher = new List<int>(a_other.PlayerProneFinisher);
            PlayerFlurryFinisher = new List<int>(a_other.PlayerFlurryFinisher);
            PlayerBlockBash = new List<int>(a_other.PlayerBlockBash);
            PlayerArmourBreak = new List<int>(a_other.PlayerArmourBreak);
            PlayerHitBy = new List<int>(a_other.PlayerHitBy);
            PlayerChargedBash = new List<int>(a_other.PlayerChargedBash);
            PlayerCounter = new List<int>(a_other.PlayerCounter);
            PlayerReflect = new List<int>(a_other.PlayerReflect);
            CompanionProneFinisher = new List<int>(a_other.CompanionProneFinisher);
            // Dictionaries go through CopyTally so that the inner lists are duplicated as well,
            // not only the outer map.
            ItemKillTally = CopyTally(a_other.ItemKillTally);
            ItemHitTally = CopyTally(a_other.ItemHitTally);
        }

        private static Dictionary<string, List<int>> CopyTally(Dictionary<string, List<int>> a_tally)
        {
            Dictionary<string, List<int>> copy = new Dictionary<string, List<int>>();
            // Keys come from a dictionary, so Add never meets a duplicate. A null value list would
            // make the List constructor throw ArgumentNullException.
            foreach (KeyValuePair<string, List<int>> entry in a_tally)
                copy.Add(entry.Key, new List<int>(entry.Value));
            return copy;
        }
    }
}
