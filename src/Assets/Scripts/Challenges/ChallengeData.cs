using System;

namespace Fentera.Data
{
    // What the profile keeps of one challenge (the challenge prefab holds the first copy): how often it was
    // tried and won, the best adventure progress, and the decks the player built for it.
    [Serializable]
    public class ChallengeData
    {
        public string Id;
        public int TimesAttempted;
        public int TimesCompleted;
        public int BestAdventureProgress;
        public PlayerDeckData PlayerDeckData = new PlayerDeckData();

        public ChallengeData()
        {
        }

        public ChallengeData(ChallengeData a_data)
        {
            if (a_data == null)
            {
                return;
            }

            Id = a_data.Id;
            TimesAttempted = a_data.TimesAttempted;
            TimesCompleted = a_data.TimesCompleted;
            BestAdventureProgress = a_data.BestAdventureProgress;
            PlayerDeckData = new PlayerDeckData(a_data.PlayerDeckData);
        }
    }
}
