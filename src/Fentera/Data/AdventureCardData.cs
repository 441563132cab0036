using System;

namespace Fentera.Data
{
    // The saved state of an adventure card: a trial card's, and its adventure's (ProfileManager fills it).
    [Serializable]
    public class AdventureCardData : TrialCardData
    {
        public AdventureData AdventureData;

        public AdventureCardData()
        {
        }

        public AdventureCardData(CardData a_data) : base(a_data)
        {
            AdventureCardData data = a_data as AdventureCardData;
            // AdventureData is copied only from another adventure card, and by reference, so both
            // cards share one AdventureData object.
            if (data != null)
            {
                AdventureData = data.AdventureData;
            }
        }
    }
}
