using System;

namespace Fentera.Data
{
    // One scored item of a run: the card it came from and the points.
    [Serializable]
    public class ScoreItemData
    {
        public string CardId;
        /// <summary>
        /// Points this item adds to its category's total.
        /// </summary>
        public int Score;
    }
}
