using System;

namespace Fentera.Data
{
    // What one adventure has come to: how many of its optional trials were completed.
    [Serializable]
    public class AdventureTrackingData
    {
        public int CompletedOptionalTrialsCount;

        public AdventureTrackingData()
        {
        }

        /// <summary>
        /// Copying from null leaves the count at 0.
        /// </summary>
        public AdventureTrackingData(AdventureTrackingData a_data)
        {
            if (a_data != null)
            {
                CompletedOptionalTrialsCount = a_data.CompletedOptionalTrialsCount;
            }
        }
    }
}
