using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The player's profile in one save slot: what the player has won and seen over all runs, the player's
    // decks and looks, and the run in progress (SaveData, null for none). ProfileUtils serializes it into
    // the slot.
    [Serializable]
    public class ProfileData
    {
        /// <summary>
        /// Data version, time (UTC) and build at the profile's creation, kept apart from those of
        /// the last save below.
        /// </summary>
        public int CreationDataVersion;
        public DateTime CreationDateUTC;
        public int CreationSVNBuild;
        public int LastSaveDataVersion;
        public DateTime LastSaveDateUTC;
        public int LastSaveSVNBuild;

        public SaveData SaveData;

        public List<ChallengeData> ChallengeData = new List<ChallengeData>();
        public List<ChallengeData> RemovedChallengeData = new List<ChallengeData>();
        public ChallengeResultData LastChallengeResult;

        // The ids of the token owners whose tokens were won.
        public List<string> TokenOwners = new List<string>();
        public List<string> AddonTokenOwners = new List<string>();
        public List<string> RemovedTokenOwners = new List<string>();
        // The shards won, by shard type: the ids of the cards they were won from.
        public Dictionary<string, List<string>> ShardTypeData = new Dictionary<string, List<string>>();
        /// <summary>
        /// Same shape as ShardTypeData: shard type to the card ids.
        /// </summary>
        public Dictionary<string, List<string>> RemovedShardTypeData = new Dictionary<string, List<string>>();

        public CardSetData DeckCardSetData = new CardSetData();
        public CardSetData LoadoutCardSetData = new CardSetData();
        public CardSetData CustomisationCardSetData = new CardSetData();
        public CustomisationData CustomisationData = new CustomisationData();
        public List<EquipmentData> EquipmentData = new List<EquipmentData>();

        public KeyData KeyData = new KeyData();
        public List<string> SeenCards = new List<string>();
        // How often each encounter, equipment and adventure deck builder card came up, by card id.
        public Dictionary<string, int> EncounterHistory = new Dictionary<string, int>();
        public Dictionary<string, int> EquipmentHistory = new Dictionary<string, int>();
        public Dictionary<string, int> AdventureDeckbuilderHistory = new Dictionary<string, int>();
        /// <summary>
        /// The next voice line of each clip, kept in the profile so it carries over between runs.
        /// </summary>
        public Dictionary<string, VoiceClipData> VoiceClipData = new Dictionary<string, VoiceClipData>();

        public int AdventuresComplete;
        // The place in the caravan environment cycle, -1 before the first.
        public int CaravanEnvironmentIndex = -1;
        // An EnvironmentStateCaravanType as an int.
        public int CaravanEnvironmentState;

        public List<ScoreData> LastScores = new List<ScoreData>();
        public List<ScoreData> TopScores = new List<ScoreData>();
        /// <summary>
        /// One entry per challenge, companion and companion type, counting the attempts.
        /// </summary>
        public List<ScoreHistoryData> ScoreHistory = new List<ScoreHistoryData>();
        /// <summary>
        /// The profile's own shop data; a challenge keeps its own elsewhere.
        /// </summary>
        public ShopData ShopData = new ShopData();
    }
}
