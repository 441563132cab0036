using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // An adventure's state in a run in progress (Adventure.Save / Load): its level, its map layout sets and
    // end and exit encounters (by id, and the keys of their names), and its cards, by instance id.
    [Serializable]
    public class AdventureData
    {
        public int LevelIndex;
        /// <summary>
        /// The lists start empty, not null, so a new object can be filled at once.
        /// </summary>
        public List<string> MapLayoutSets = new List<string>();
        public string EndEncounterCardPrefab;
        public List<string> EndEncounterNameKeys = new List<string>();
        public string ExitEncounterCardPrefab;
        public List<string> ExitEncounterNameKeys = new List<string>();
        public List<string> LastChosenCards = new List<string>();
        public List<string> CardsToRecirculate = new List<string>();
        public List<string> LastDealerCardInstances = new List<string>();
        /// <summary>
        /// Not created by default; readers must allow for null.
        /// </summary>
        public AdventureTrackingData TrackingData;
    }
}
