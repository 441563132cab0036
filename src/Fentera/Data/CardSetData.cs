using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // The saved cards of a card set (CardSet.Save / Load).
    [Serializable]
    public class CardSetData
    {
        /// <summary>
        /// Starts empty, not null; one entry per saved card.
        /// </summary>
        public List<CardData> CardData = new List<CardData>();
    }
}
