using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The dungeon's state in a run in progress (Dungeon.Save / Load): its levels so far, the level the
    // player is on, the encounters already met in the dungeon and the level, and the dungeon size's state.
    [Serializable]
    public class DungeonData
    {
        public List<DungeonLevelData> DungeonLevelData = new List<DungeonLevelData>();
        /// <summary>
        /// An index into DungeonLevelData.
        /// </summary>
        public int LevelIndex;
        /// <summary>
        /// Counts per encounter id: one tally for the whole dungeon, one for the current level
        /// alone.
        /// </summary>
        public Dictionary<string, int> DungeonEncounterHistory = new Dictionary<string, int>();
        public Dictionary<string, int> LevelEncounterHistory = new Dictionary<string, int>();
        public DungeonSizeData DungeonSizeData;
    }
}
