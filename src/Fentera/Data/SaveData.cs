/*
 * Gathers the whole state of one run into a single serializable object. The card lists, rule
 * changes, DeckData and both blackboard dictionaries start non-null and empty. Every other member
 * stays null until it is set, so code reading a loaded SaveData has to allow for nulls there.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace Fentera.Data
{
    // A run in progress, saved into the profile (ProfileManager.SaveProgress / LoadProgress); null in the
    // profile while no run is in progress.
    [Serializable]
    public class SaveData
    {
        public CompanionCardData CompanionCardData;
        public List<CardData> InventoryCardData = new List<CardData>();
        public List<CardData> ReserveCardData = new List<CardData>();
        public List<CardData> ModifierCardData = new List<CardData>();
        public List<CardData> UtilityCardData = new List<CardData>();
        public List<CardData> TrialsCardData = new List<CardData>();
        public List<RuleChangeData> RuleChangesData = new List<RuleChangeData>();
        public DeckData DeckData = new DeckData();
        public MapData MapData;
        public PlayerData PlayerData;
        public CardData ChallengeCardData;
        public ChallengeSaveData ChallengeSaveData;
        /// <summary>
        /// Saved NodeCanvas blackboards keyed by a string, kept apart for the challenge and for
        /// encounters. A key can hold only one entry, so saving under a key that is already there
        /// replaces the earlier blackboard.
        /// </summary>
        public Dictionary<string, BlackboardData> ChallengeBlackboardData = new Dictionary<string, BlackboardData>();
        public Dictionary<string, BlackboardData> EncounterBlackboardData = new Dictionary<string, BlackboardData>();
        public ChallengeStatsData ChallengeStatsData;
        public CombatStatsData LastCombatStatsData;
        public AnalyticsData AnalyticsData;
        /// <summary>
        /// Equipment for this run only, kept apart from the profile's own EquipmentData list.
        /// </summary>
        public List<EquipmentData> ChallengeEquipmentData = new List<EquipmentData>();
        public BossSaveData BossSaveData;
    }
}
