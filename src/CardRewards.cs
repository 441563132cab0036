using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Config for applying rewards from a challenge or vault chamber
/// </summary>
[Serializable]
public class CardRewards : ICardHolder, IValidatable
{
    /// <summary>
    /// Rewards given if the challenge is a success, i.e. the player
    /// has acheieved something hard.
    /// </summary>
    public List<Entry> Add = new List<Entry>();

    /// <summary>
    /// Removed when the player acheieves something hard, or they open a vault chamber
    /// </summary>
    public List<Entry> Remove = new List<Entry>();

    /// <summary>
    /// Unpins the card
    /// </summary>
    public List<Entry> Unpin = new List<Entry>();

    // Inspector fields
    [SerializeField]
    private bool m_ignoreRewards;

    /// <summary>
    /// Total card reward count in all fields 
    /// </summary>
    /// <value>The total rewards.</value>
    public int TotalRewards
    {
        // Counts entries rather than resolved cards, so an entry with no card still counts toward
        // the total that Validate checks.
        get { return Add.Count + Remove.Count + Unpin.Count; }
    }

    /// <summary>
    /// Ignore all rewards configured.
    /// </summary>
    public bool IgnoreRewards
    {
        get { return m_ignoreRewards; }
        set { m_ignoreRewards = value; }
    }

    /// <summary>
    /// True if any cards are not a type that can be rewards, or
    /// cards that should not be rewards such as familiar totems
    /// and tutorial cards
    /// </summary>
    /// <returns></returns>
    public bool ContainsNonRewardableCards()
    {
        // Uses |= instead of returning early, so every entry is resolved. Entries with no card are
        // skipped rather than flagged.
        bool ret = false;

        foreach (Entry e in Add)
        {
            ret |= e.Card != null && !CanAwardCard(e.Card);
        }

        foreach (Entry e in Remove)
        {
            ret |= e.Card != null && !CanAwardCard(e.Card);
        }

        foreach (Entry e in Unpin)
        {
            ret |= e.Card != null && !CanAwardCard(e.Card);
        }

        return ret;
    }

    /// <summary>
    /// Returns true if this card can be added or removed as a result of completing
    /// a challenge. Some cards cannot be removed (such as familiar totems), so 
    /// this is a generic way of determining that.
    /// </summary>
    /// <returns><c>true</c>, if award card was caned, <c>false</c> otherwise.</returns>
    /// <param name="a_card">A card.</param>
    public static bool CanAwardCard(Card a_card)
    {
        // Any other card type returns false, and so does a null card.
        return a_card is EncounterCard || a_card is EquipmentCard || a_card is CompanionCard ||
               a_card is FortuneCard || a_card is ModifierCard || a_card is UtilityCard || a_card is CustomisationCard;
    }

    /// <summary>
    /// Applies a list of CardRewards config in series, e.g. from a challenge that has
    /// multiple boss chambers
    /// </summary>
    /// <param name="a_rewards">List of config to apply in sequential order</param>
    public static void ApplyRewards(IEnumerable<CardRewards> a_rewards)
    {
        foreach (CardRewards rewards in a_rewards)
        {
            ApplyReward(rewards);
        }
    }

    public static void ApplyReward(CardRewards a_rewards)
    {
        // The flag skips all three lists, not only the additions.
        if (a_rewards.IgnoreRewards)
        {
            return;
        }

        // Add cards
        for (int i = 0; i < a_rewards.Add.Count; i++)
        {
            CardRewards.Entry reward = a_rewards.Add[i];
            CardRewards.GetTargetCardSet(reward.Target).AddCard(reward.Card, false);
        }

        // Remove cards. We need to get a reference to the corresponding in game card
        // because we need access to the game objects themselves.
        for (int i = 0; i < a_rewards.Remove.Count; i++)
        {
            CardRewards.Entry reward = a_rewards.Remove[i];

            PlayerCardSet cardSet = CardRewards.GetTargetCardSet(reward.Target);
            // Each Remove entry must resolve to a card, because a null card throws here.
            Fentera.Data.CardData data = reward.Card.CardData;
            // Cards are matched by data id, so only the first copy with that id leaves the set.
            Card remove = cardSet.Cards.FirstOrDefault(c => c.CardData.Id == data.Id);

            if (remove != null)
            {
                cardSet.RemoveCard(remove);
            }

            // Stripping the id from every challenge's saved deck runs even when no live card was
            // found. Loadout targets touch only loadout data. Deck and Customisation targets both
            // strip equipment, companion and encounter data.
            Fentera.Data.ProfileData profile = ProfileManager.Instance.Profile;
            for (int j = 0; j < profile.ChallengeData.Count; ++j)
            {
                Fentera.Data.ChallengeData challengeData = profile.ChallengeData[j];

                if (reward.Target == TargetType.Loadout)
                {
                    RemoveFromChallengeSet(challengeData.PlayerDeckData.LoadoutCardData, data.Id);
                }
                else
                {
                    RemoveFromChallengeSet(challengeData.PlayerDeckData.EquipmentCardData, data.Id);
                    RemoveFromChallengeSet(challengeData.PlayerDeckData.CompanionCardData, data.Id);
                    RemoveFromChallengeSet(challengeData.PlayerDeckData.EncounterCardData, data.Id);
                }
            }
        }

        // Unpin cards. We need to get a reference to the corresponding in game card
        // because we need access to the game objects themselves.
        for (int i = 0; i < a_rewards.Unpin.Count; i++)
        {
            CardRewards.Entry entry = a_rewards.Unpin[i];
            PlayerCardSet cardSet = CardRewards.GetTargetCardSet(entry.Target);
            // Only a pinned copy is matched, so unpinned cards are left alone. At most one pinned
            // copy is unpinned per entry.
            Card cardToUnpin = cardSet.Cards.FirstOrDefault(c => c.CardData.Id == entry.Card.CardData.Id && c.CardData.Pinned);

            if (cardToUnpin != null)
            {
                cardToUnpin.CardData.Pinned = false;
            }
        }
    }

    /// <summary>
    /// Removes at most one entry with the id, so duplicates stay in the list.
    /// </summary>
    private static void RemoveFromChallengeSet(List<Fentera.Data.CardData> a_cardSet, string a_id)
    {
        Fentera.Data.CardData removeFromCardSet = null;
        removeFromCardSet = a_cardSet.FirstOrDefault(c => c.Id == a_id);

        if (removeFromCardSet != null)
        {
            a_cardSet.Remove(removeFromCardSet);
        }
    }

    /// <summary>
    /// Where to apply the reward
    /// </summary>
    public enum TargetType
    {
        Deck,
        Loadout,
        Customisation
    }

    /// <summary>
    /// Gets the card set for editor targeting
    /// </summary>
    /// <returns>The target card set.</returns>
    public static PlayerCardSet GetTargetCardSet(TargetType a_targetType)
    {
        switch (a_targetType)
        {
            case TargetType.Deck:
                return Player.Instance.DeckCardSet;
            case TargetType.Loadout:
                return Player.Instance.LoadoutCardSet;
			case TargetType.Customisation:
				return Player.Instance.CustomisationCardSet;
            default:
                // Any value outside the three targets throws.
                throw new ArgumentOutOfRangeException("a_targetType", a_targetType, null);
        }
    }

    /// <summary>
    /// Configurable card reward
    /// </summary>
    [Serializable]
    public class Entry
    {
        public TargetType Target;

        [SerializeField]
        private CardLink CardLink = new CardLink();

        public Card Card
        {
            // The card is resolved through the link on every read and is not cached.
            get { return CardLink.Resolve(); }
            set { CardLink.Set(value); }
        }
    }

    /// <summary>
    /// Implements ICardHolder to be used in ICardHolderDrawer
    /// </summary>
    /// <returns>The cards.</returns>
    public IEnumerable<Card> GetCards()
    {
        // Yields in Add, Remove, Unpin order and includes nulls for unassigned entries.
        for (int i = 0; i < Add.Count; ++i)
        {
            yield return Add[i].Card;
        }

        for (int i = 0; i < Remove.Count; ++i)
        {
            yield return Remove[i].Card;
        }

        for(int i = 0; i < Unpin.Count; ++i)
        {
            yield return Unpin[i].Card;
        }
    }

    public IEnumerable<IValidatable> Validatables
    {
        // This config has no nested validatables.
        get { yield break; }
    }

    public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
    {
        // An empty config fails even when rewards are ignored.
        if (TotalRewards == 0)
        {
            string name = "Token CardRewards has no rewards";
            a_failCallback(a_context, name);
        }

        // Non-rewardable cards are allowed only when rewards are ignored. Both checks can report
        // on the same config.
        if (ContainsNonRewardableCards() && !m_ignoreRewards)
        {
            string name = "Contains non rewardable cards and is not marked as ignore rewards";
            a_failCallback(a_context, name);
        }
    }
}
