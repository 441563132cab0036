using System;
using NodeCanvas.Framework;

namespace Fentera.Data
{
    // The saved state of a spice on a map slot (Spice.Save / Load).
    [Serializable]
    public class SpiceData
    {
        public string Id;
        public string InstanceId;
        public float LocalRotX;
        public float LocalRotY;
        public float LocalRotZ;
        /// <summary>
        /// W defaults to 1, so a new SpiceData holds the identity rotation (0, 0, 0, 1) rather than
        /// an all-zero quaternion.
        /// </summary>
        public float LocalRotW = 1f;
        // The rarity the spice is forced to (a CardRarity as an int), -1 for none.
        public int OverrideRarity = (int)CardRarity.None;
        public int HideCounter;
        public BlackboardData BlackboardData;

        public SpiceData()
        {
        }

        /// <summary>
        /// A null source leaves the defaults: identity rotation and no forced rarity.
        /// BlackboardData is shared with the source, not copied.
        /// </summary>
        public SpiceData(SpiceData a_data)
        {
            if (a_data == null)
            {
                return;
            }

            Id = a_data.Id;
            InstanceId = a_data.InstanceId;
            LocalRotX = a_data.LocalRotX;
            LocalRotY = a_data.LocalRotY;
            LocalRotZ = a_data.LocalRotZ;
            LocalRotW = a_data.LocalRotW;
            OverrideRarity = a_data.OverrideRarity;
            HideCounter = a_data.HideCounter;
            BlackboardData = a_data.BlackboardData;
        }
    }
}
