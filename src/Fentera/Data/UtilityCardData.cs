using System;

namespace Fentera.Data
{
    // The saved state of a utility card (UtilityCard.Save / Load): its objective channel.
    [Serializable]
    public class UtilityCardData : CardData
    {
        public ObjectiveChannelData ObjectiveChannel;

        public UtilityCardData()
        {
        }

        /// <summary>
        /// Copies the base card fields. ObjectiveChannel is taken only when the source is itself a
        /// UtilityCardData, and it is shared, not copied.
        /// </summary>
        public UtilityCardData(CardData a_data) : base(a_data)
        {
            UtilityCardData data = a_data as UtilityCardData;
            if (data != null)
            {
                ObjectiveChannel = data.ObjectiveChannel;
            }
        }
    }
}
