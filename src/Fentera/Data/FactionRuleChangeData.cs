using System;

namespace Fentera.Data
{
    // How far the rule changes of one faction have gone (FactionRuleChanges.Save / Load): the faction (a
    // CreatureType as an int) and the index of its current rule change, -1 for none.
    [Serializable]
    public class FactionRuleChangeData
    {
        public int Faction;
        /// <summary>
        /// -1, so a new entry starts before the first rule change, at index 0.
        /// </summary>
        public int Index = -1;
    }
}
