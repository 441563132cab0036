using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fentera.Data
{
    // A map layout (a MapLayoutDefinition's, or the map's saved state): a grid of slot data, the walls between
    // neighbouring slots (horizontal walls lie between two rows, vertical walls between two columns), and the
    // slots that are hidden or ignored by visibility, by slot index.
    [Serializable]
    public class MapLayoutData
    {
        // How slot indices run over the grid.
        public enum OrderMethodType
        {
            // Row by row from the top, each row from left to right.
            RowMajor,
        }

        // The size of the grid a new layout has.
        public const int DefaultGridWidth = 7;
        public const int DefaultGridHeight = 7;

        public OrderMethodType OrderMethod;
        public int GridWidth = DefaultGridWidth;
        public int GridHeight = DefaultGridHeight;
        /// <summary>
        /// SlotData has GridWidth * GridHeight entries, indexed by GetIndex; each wall array is one
        /// row or column short.
        /// </summary>
        public MapSlotData[] SlotData;
        public MapWallData[] HorizWallData;
        public MapWallData[] VertWallData;
        public List<int> VisibilityIgnoreSlots = new List<int>();
        public List<int> HiddenSlots = new List<int>();

        public MapLayoutData()
        {
            // Sized from the default grid, as field initialisers run first: 49 slots, 7 * 6 = 42
            // horizontal walls, 6 * 7 = 42 vertical.
            SlotData = new MapSlotData[GridWidth * GridHeight];
            HorizWallData = new MapWallData[GridWidth * (GridHeight - 1)];
            VertWallData = new MapWallData[(GridWidth - 1) * GridHeight];
            for (int i = 0; i < SlotData.Length; i++)
            {
                SlotData[i] = new MapSlotData();
            }
            for (int i = 0; i < HorizWallData.Length; i++)
            {
                HorizWallData[i] = new MapWallData();
            }
            for (int i = 0; i < VertWallData.Length; i++)
            {
                VertWallData[i] = new MapWallData();
            }
        }

        public MapLayoutData(MapLayoutData a_data)
        {
            Clone(a_data);
        }

        // The number of encounter slots: the slots of the grid other than the entry.
        public int BasicEncounterSlotCount
        {
            get { return CountSlots(false); }
        }

        // The number of slots that take a card from the deck: encounter slots that the layout sets no card on.
        public int UnreservedSlotDataCount
        {
            get { return CountSlots(true); }
        }

        // The encounter slots that the layout sets a card on.
        public List<MapSlotData> FilledSlotData
        {
            get { return Array.FindAll(SlotData, s => IsEncounterSlot(s) && IsFilled(s)).ToList(); }
        }

        /// <summary>
        /// Example: 49 slots, 8 with no category and 1 entry give 40 encounter slots; if 3 carry a
        /// card, 37 are unreserved.
        /// </summary>
        private int CountSlots(bool a_unreservedOnly)
        {
            return Array.FindAll(SlotData, s => IsEncounterSlot(s) && !(a_unreservedOnly && IsFilled(s))).Length;
        }

        private static bool IsEncounterSlot(MapSlotData a_slot)
        {
            return a_slot != null && a_slot.AllowedCategories != CardCategories.None && !a_slot.Entry;
        }

        private static bool IsFilled(MapSlotData a_slot)
        {
            // Only a card with an id counts; null entries and cards with an empty Id leave the
            // slot unreserved.
            return a_slot.CardData.Exists(c => c != null && !string.IsNullOrEmpty(c.Id));
        }

        // Makes this layout a copy of the given one, with slot and wall data of its own.
        public void Clone(MapLayoutData a_data)
        {
            OrderMethod = a_data.OrderMethod;
            GridWidth = a_data.GridWidth;
            GridHeight = a_data.GridHeight;
            SlotData = Array.ConvertAll(a_data.SlotData, s => s == null ? null : new MapSlotData(s));
            HorizWallData = Array.ConvertAll(a_data.HorizWallData, w => w == null ? null : new MapWallData(w));
            VertWallData = Array.ConvertAll(a_data.VertWallData, w => w == null ? null : new MapWallData(w));
            VisibilityIgnoreSlots = new List<int>(a_data.VisibilityIgnoreSlots);
            HiddenSlots = new List<int>(a_data.HiddenSlots);
        }

        /// <summary>
        /// Row by row: y * width + x. Example, width 7: (2, 3) gives 23.
        /// </summary>
        public static int GetIndex(OrderMethodType a_orderMethod, int a_gridWidth, int a_gridHeight, int a_x, int a_y)
        {
            return a_y * a_gridWidth + a_x;
        }

        /// <summary>
        /// The inverse of GetIndex: index 23 at width 7 gives (2, 3).
        /// </summary>
        public static Vector2 GetCoords(OrderMethodType a_orderMethod, int a_gridWidth, int a_index)
        {
            return new Vector2(a_index % a_gridWidth, a_index / a_gridWidth);
        }
    }
}
