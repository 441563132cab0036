using System;

namespace Fentera.Data
{
    // What the profile keeps of one challenge (the challenge prefab holds the first copy): how often it was
    // tried and won, the best adventure progress, whether it is a story challenge, and the decks the player
    // built for it.
    [Serializable]
    public class ChallengeData
    {
        public string Id;
        public int TimesAttempted;
        public int TimesCompleted;
        public int BestAdventureProgress;
        // Whether the challenge belongs to the story.
        public bool Story;
        /// <summary>
        /// Starts empty, so a new challenge has decks to fill.
        /// </summary>
        public PlayerDeckData PlayerDeckData = new PlayerDeckData();

        public ChallengeData()
        {
        }

        /// <summary>
        /// A null a_data leaves a blank challenge. PlayerDeckData gets lists of its own, but the
        /// CardData in them are shared with a_data.
        /// </summary>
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
            Story = a_data.Story;
            PlayerDeckData = new PlayerDeckData(a_data.PlayerDeckData);
        }
    }
}
