using System;

namespace Fentera.Data
{
    // A mod that a save slot plays with, by its name (UIModConfig keeps the slot's list in load order).
    [Serializable]
    public class ModData
    {
        /// <summary>
        /// The name is the mod's only key in the save.
        /// </summary>
        public string Name;
    }
}
