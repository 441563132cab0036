using System;

namespace Fentera.Data
{
    // The saved state of a trial card: its card data and its trial's (ProfileManager fills TrialData).
    [Serializable]
    public class TrialCardData : CardData
    {
        public TrialData TrialData;

        public TrialCardData()
        {
        }

        /// <summary>
        /// Copies the base card fields. TrialData is taken only when the source is itself a
        /// TrialCardData, and it is shared, not copied.
        /// </summary>
        public TrialCardData(CardData a_data) : base(a_data)
        {
            TrialCardData data = a_data as TrialCardData;
            if (data != null)
            {
                TrialData = data.TrialData;
            }
        }
    }
}
