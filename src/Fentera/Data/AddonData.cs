using System;

namespace Fentera.Data
{
    // How far a save slot has come in a paid addon, as shown on the slot (ProfileUtils.WriteProgressForAddon).
    [Serializable]
    public class AddonData
    {
        /// <summary>
        /// Field names are the serialized keys; renaming one loses its value in saves already
        /// written.
        /// </summary>
        public string AddonId;
        public string AddonIcon;
        // The progress as text, e.g. "40%".
        public string AddonProgress;
    }
}
