using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // What BossNames saves with a run in progress (BossNames.Save / Load): for each faction, the order in
    // which its names are handed out this run.
    [Serializable]
    public class BossSaveData
    {
        [Serializable]
        public class FactionOrder
        {
            public CreatureType Faction;
            /// <summary>
            /// Indices into the faction's names, in the order they are handed out, not the names
            /// themselves.
            /// </summary>
            public List<int> NameOrder = new List<int>();
        }

        public List<FactionOrder> FactionOrders = new List<FactionOrder>();
    }
}
