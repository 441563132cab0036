using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The map's state in a run in progress (Map.Save / Load, PlayerCounter): where the player stands, came
    // from and leaves, how far the player has moved, and the cards of the map deck.
    [Serializable]
    public class MapData
    {
        public int CurrentSlotIndex;
        /// <summary>
        /// Slot indices, -1 for none; CurrentSlotIndex starts at slot 0.
        /// </summary>
        public int PreviousSlotIndex = -1;
        public int ExitSlotIndex = -1;
        /// <summary>
        /// Moves over the whole dungeon and moves on this level alone, counted apart.
        /// </summary>
        public int DungeonMoveCounter;
        public int LevelMoveCounter;
        public int FalseStepCounter;
        public int FalseSteps;
        public int VisibilityRange = -1;
        public bool AnecdotePlayed;
        public List<CardData> MapDeck = new List<CardData>();
    }
}
