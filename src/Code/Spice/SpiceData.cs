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
        public float LocalRotW = 1f;
        // The rarity the spice is forced to (a CardRarity as an int), -1 for none.
        public int OverrideRarity = -1;
        public int HideCounter;
        public BlackboardData BlackboardData;
    }
}
