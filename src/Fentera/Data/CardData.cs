using System;
using NodeCanvas.Framework;

namespace Fentera.Data
{
    // The saved state of one card: which card it is (Id, the prefab's), which copy (InstanceId), and what the
    // run changed on it. Card.Save writes it, Card.Load reads it back; copies are made with the copy constructor.
    [Serializable]
    public class CardData
    {
        public string Id;
        public string InstanceId;
        public int Version;
        public int InternalVersion;

        // The key of the override title, empty for the card's own title.
        public string Title;
        public string MarkId;

        // The rarity the card is forced to (a CardRarity as an int), -1 for none.
        public int OverrideRarity = (int)CardRarity.None;
        public bool ResetOverrideOnDiscard;

        public int Difficulty;
        public int ScoreValue;
        // The score changed by the run, -1 while it is the card's ScoreValue.
        public int ModifiedScoreValue = -1;

        public bool Default;
        public bool Locked;
        public bool Pinned;
        public bool Hidden;
        public bool InstantiatedOnDemand;
        public bool MapAppendage;

        /// <summary>
        /// Starts as an empty KeyData, so a new card can set keys at once.
        /// </summary>
        public KeyData KeyData = new KeyData();
        public BlackboardData BlackboardData;
        public CardSortMethodData SortMethodData;

        public CardData()
        {
        }

        /// <summary>
        /// Copies field by field. KeyData, BlackboardData and SortMethodData are shared with
        /// a_data, not copied, so a change made through either shows in both.
        /// </summary>
        public CardData(CardData a_data)
        {
            // A null source gives a blank card: OverrideRarity stays CardRarity.None,
            // ModifiedScoreValue -1 and KeyData empty.
            if (a_data == null)
            {
                return;
            }

            Id = a_data.Id;
            InstanceId = a_data.InstanceId;
            Version = a_data.Version;
            InternalVersion = a_data.InternalVersion;
            Title = a_data.Title;
            MarkId = a_data.MarkId;
            OverrideRarity = a_data.OverrideRarity;
            ResetOverrideOnDiscard = a_data.ResetOverrideOnDiscard;
            Difficulty = a_data.Difficulty;
            ScoreValue = a_data.ScoreValue;
            ModifiedScoreValue = a_data.ModifiedScoreValue;
            Default = a_data.Default;
            Locked = a_data.Locked;
            Pinned = a_data.Pinned;
            Hidden = a_data.Hidden;
            InstantiatedOnDemand = a_data.InstantiatedOnDemand;
            MapAppendage = a_data.MapAppendage;
            KeyData = a_data.KeyData;
            BlackboardData = a_data.BlackboardData;
            SortMethodData = a_data.SortMethodData;
        }
    }
}
