using System;

namespace Fentera.Data
{
    // One level of a dungeon: its map layout as the player left it, and the card that leads out of it.
    [Serializable]
    public class DungeonLevelData
    {
        public MapLayoutData MapLayoutData;
        /// <summary>
        /// The exit card's saved data, kept with the level it leads out of.
        /// </summary>
        public CardData ExitCardPrefabData;
    }
}
