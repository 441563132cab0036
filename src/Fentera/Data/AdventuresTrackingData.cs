using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // What the adventures of a challenge run have come to: the tracking of each adventure completed, and how
    // many optional trials the player turned down.
    [Serializable]
    public class AdventuresTrackingData
    {
        public List<AdventureTrackingData> CompletedAdventures = new List<AdventureTrackingData>();
        public int RefusedOptionalTrials;

        public AdventuresTrackingData()
        {
        }

        /// <summary>
        /// A deep copy: each adventure entry is copied, so changing the copy leaves the source
        /// alone. From null the copy is empty with 0 refusals.
        /// </summary>
        public AdventuresTrackingData(AdventuresTrackingData a_data)
        {
            if (a_data == null)
            {
                return;
            }

            for (int i = 0; i < a_data.CompletedAdventures.Count; ++i)
            {
                CompletedAdventures.Add(new AdventureTrackingData(a_data.CompletedAdventures[i]));
            }
            RefusedOptionalTrials = a_data.RefusedOptionalTrials;
        }
    }
}
