using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The saved DungeonSizeEndless: the map layouts queued up next, and how many loops were run.
    [Serializable]
    public class DungeonSizeEndlessData : DungeonSizeData
    {
        public List<MapLayoutData> MapLayoutDataQueue = new List<MapLayoutData>();
        /// <summary>
        /// Counts loops from 0 at the start of the run.
        /// </summary>
        public int LoopIndex;
    }
}
