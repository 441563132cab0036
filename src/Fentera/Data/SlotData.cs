using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // One save slot of the profile collection: the slot's profile (serialized ProfileData, null while the
    // slot is empty) and what the title screen shows of it without reading the profile.
    [Serializable]
    public class SlotData
    {
        public int SlotIndex;
        // The progress shown on the slot, e.g. "35%".
        public string SlotName;
        public DateTime LastSavedTime;
        public byte[] ProfileData;

        /// <summary>
        /// The current challenge's ids, its name in the current language and its icon, for the slot
        /// display.
        /// </summary>
        public string CurrentChallengeId;
        public string CurrentChallengeSetId;
        public string CurrentLanguageId;
        public string CurrentChallengeTranslatedName;
        public string CurrentChallengeIcon;

        public List<ModData> Mods = new List<ModData>();
        public bool UsesMods;
        public List<AddonData> AddonProgress = new List<AddonData>();
    }
}
