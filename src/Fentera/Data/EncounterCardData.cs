using System;

namespace Fentera.Data
{
    // The saved state of an encounter card (EncounterCard.Save / Load).
    [Serializable]
    public class EncounterCardData : CardData
    {
        // How often the encounter was run; -1 while it is not on the map.
        public int ActivationCount;
        public bool Revealed;
        // An EncounterCard.RepeatableStateType as an int.
        public int Repeatable;
        public bool HideToken;
        public bool HideShard;
        public bool DiscardOnComplete;
        public bool IsAdvancementCard;

        public EncounterCardData()
        {
        }

        /// <summary>
        /// Takes a plain CardData too: then only the base fields are copied, ActivationCount stays
        /// 0 rather than -1 and the flags stay false.
        /// </summary>
        public EncounterCardData(CardData a_data) : base(a_data)
        {
            EncounterCardData data = a_data as EncounterCardData;
            if (data != null)
            {
                // Copied only when the source is itself encounter data.
                ActivationCount = data.ActivationCount;
                Revealed = data.Revealed;
                Repeatable = data.Repeatable;
                HideToken = data.HideToken;
                HideShard = data.HideShard;
                DiscardOnComplete = data.DiscardOnComplete;
                IsAdvancementCard = data.IsAdvancementCard;
            }
        }
    }
}
