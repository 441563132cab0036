using System;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace Fentera.Data
{
    // The state of the challenge in a run in progress (Challenge.SaveProgress / LoadProgress).
    [Serializable]
    public class ChallengeSaveData
    {
        public int Version;
        public DateTime StartTime;
        public float Timer;
        // The asset id of the challenge set the run was started from.
        public string ChallengeSet;
        /// <summary>
        /// Only the two lists start empty. DungeonData, CampfireCardData, AdventuresTrackingData,
        /// ShopData and BlackboardData start null until the save sets them.
        /// </summary>
        public List<ObjectiveChannelData> ObjectiveChannelData = new List<ObjectiveChannelData>();
        public DungeonData DungeonData;
        public CardData CampfireCardData;
        public AdventuresTrackingData AdventuresTrackingData;
        public ShopData ShopData;
        public List<FactionRuleChangeData> FactionRuleChangeData = new List<FactionRuleChangeData>();
        // An EnvironmentStateType as an int.
        public int EnvironmentStateType;
        public BlackboardData BlackboardData;
        public bool BlockCampfireAccess;
    }
}
