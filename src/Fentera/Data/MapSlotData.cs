using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // One place of a map layout: which card categories it takes (a MapLayoutSlot.Category mask as an int,
    // CardCategories.None where the grid has no slot), the cards and spices on it, and what is hidden there.
    [Serializable]
    public class MapSlotData
    {
        /// <summary>
        /// A slot with CardCategories.None is no slot and is never counted as an encounter slot.
        /// </summary>
        public int AllowedCategories;
        public bool Entry;
        public int HideCounter;
        public List<CardData> CardData = new List<CardData>();
        public List<SpiceData> SpiceData = new List<SpiceData>();
        // The instance ids of the hidden cards and spices.
        public List<string> HiddenCards = new List<string>();
        public List<string> HiddenSpices = new List<string>();

        public MapSlotData()
        {
        }

        /// <summary>
        /// a_data must not be null. The lists are new, but the CardData and SpiceData in them are
        /// shared with a_data.
        /// </summary>
        public MapSlotData(MapSlotData a_data)
        {
            AllowedCategories = a_data.AllowedCategories;
            Entry = a_data.Entry;
            HideCounter = a_data.HideCounter;
            CardData = new List<CardData>(a_data.CardData);
            SpiceData = new List<SpiceData>(a_data.SpiceData);
            HiddenCards = new List<string>(a_data.HiddenCards);
            HiddenSpices = new List<string>(a_data.HiddenSpices);
        }
    }

    // The card category masks a map slot data holds.
    public static class CardCategories
    {
        // No category: the grid has no slot at this place.
        public const int None = 0;
    }
}
