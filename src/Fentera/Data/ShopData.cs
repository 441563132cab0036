using System;
using System.Collections.Generic;

namespace Fentera.Data
{
    // What the shops of a challenge (and of the profile) have seen: how many cards were bought for points,
    // by card type (a CardType as an int).
    [Serializable]
    public class ShopData
    {
        public Dictionary<int, int> PointsTransactionCountByCardType = new Dictionary<int, int>();

        public ShopData()
        {
        }

        /// <summary>
        /// Copies the counts into a new dictionary, so the copy and the source can change apart. A
        /// null source or null counts leave the copy empty.
        /// </summary>
        public ShopData(ShopData a_data)
        {
            if (a_data != null && a_data.PointsTransactionCountByCardType != null)
            {
                PointsTransactionCountByCardType = new Dictionary<int, int>(a_data.PointsTransactionCountByCardType);
            }
        }
    }
}
