using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // Everything saved to the profile file: the save slots, and what holds for every slot (global keys, the
    // free addons already activated).
    [Serializable]
    public class ProfileCollectionData
    {
        /// <summary>
        /// One entry per save slot; an empty slot keeps its entry, with ProfileData null.
        /// </summary>
        public List<SlotData> Slots = new List<SlotData>();
        /// <summary>
        /// Keys shared by every slot, beside each profile's own KeyData.
        /// </summary>
        public KeyData GlobalKeyData = new KeyData();
        public List<string> ActivatedFreeAddons = new List<string>();
    }
}
