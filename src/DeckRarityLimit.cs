/*
 * A deck requirement that rejects adding a card when one more card of its rarity would break the
 * rarity rule. The limit applies only when the card's rarity and the requirement type both match
 * the rule. FailureText supplies a message for platinum or brimstone limits.
 */
using System.Collections.Generic;
using static Dungeon;
using Fentera.Data;

public class DeckRarityLimit : IDeckRequirement
{
    private CardRarityRule m_rarityRule;


    public DeckRarityLimit(CardRarityRule a_rarityRule)
    {
        m_rarityRule = a_rarityRule;
    }


    public bool Check(IPlayerDeckDataOwner a_owner, List<CardData> a_source, RarityType a_requirementType, Card a_card)
    {
        if (m_rarityRule.Rarity == a_card.Rarity && m_rarityRule.Requirement == a_requirementType)
        {
            // A brimstone card that the owner reports as a hard mode card passes without being
            // counted.
            if (m_rarityRule.Rarity == CardRarity.Brimstone)
            {
                if (a_owner.IsHardModeCard(a_card.CardData))
                {
                    return true;
                }
            }

            int rarityCount = DeckBuilderMode.TallyRarityRequirements(a_source, m_rarityRule);
            rarityCount++; // includes the card we're trying to add

            if (DeckBuilderMode.ValidateRarityRule(m_rarityRule, rarityCount) == false)
            {
                return false;
            }
        }

        return true;
    }


    public IStringLibraryReader FailureText
    {
        get
        {
            switch (m_rarityRule.Rarity)
            {
                case CardRarity.Platinum:
                    return DeckBuilder.Instance.PlatinumLimitReachedText;
                case CardRarity.Brimstone:
                    return DeckBuilder.Instance.BrimstoneLimitReachedText;
            }

            // Other rarities have no message.
            return null;
        }
    }
    /// <summary>
    /// The failure messages take no format parameters.
    /// </summary>
    public object[] FailureTextParams => null;
}
