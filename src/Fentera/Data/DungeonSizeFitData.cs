using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The saved DungeonSizeFit: the combination of map sizes chosen, how far through it the run is, and the
    // map layouts already dealt.
    [Serializable]
    public class DungeonSizeFitData : DungeonSizeData
    {
        /// <summary>
        /// ComboIndex picks the combination; SizeIndex is the position within it, both counted from
        /// 0.
        /// </summary>
        public int ComboIndex;
        public int SizeIndex;
        public List<MapLayoutData> UsedMapLayoutData = new List<MapLayoutData>();
    }
}
