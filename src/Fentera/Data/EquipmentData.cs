using System;

namespace Fentera.Data
{
    // The progress of an equipment card towards its token unlock goal (EquipmentStats), by card id.
    [Serializable]
    public class EquipmentData
    {
        public string Id;
        /// <summary>
        /// The count towards the goal, starting at 0.
        /// </summary>
        public int Count;

        public EquipmentData()
        {
        }

        /// <summary>
        /// a_data must not be null; a null source throws.
        /// </summary>
        public EquipmentData(EquipmentData a_data)
        {
            Id = a_data.Id;
            Count = a_data.Count;
        }
    }
}
