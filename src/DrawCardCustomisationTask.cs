/*
 * Collects customisation cards of one category from a configured card set and, optionally, from
 * the player's own customisation set. It instantiates each match into the starting deck and
 * appends links to those copies to a blackboard list. Style cards are filtered by the player's
 * gender, and the other supported categories by type alone. The task finishes within the same
 * call. The configured set and its cards' keywords are also exposed through the holder interfaces.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

[Name("Get Customisation Card(s)")]
[Category("Card")]
public class DrawCardCustomisationTask : ActionTask, ICardSetHolder, IKeywordOwner
{
    [SerializeField, HideInInspector]
    public BBParameter<CardSetLink> m_customisationCardSet = new BBParameter<CardSetLink>();
    [SerializeField, HideInInspector]
    public BBParameter<CustomisationCard.CustomisationType> m_cardCategory = new BBParameter<CustomisationCard.CustomisationType>(CustomisationCard.CustomisationType.Style);
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_drawFromPlayerDeck = new BBParameter<bool>();
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_bbCards = new BBParameter<List<CardLink>>();

    protected override string info
    {
        get
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Get ").Append(m_cardCategory.ToString()).Append(" Customisation Cards");
            builder.Append("\nStored in : ");

            // The target list is shown only when the parameter is set, holds a list and is not
            // marked as none.
            if(m_bbCards != null && m_bbCards.value != null && !m_bbCards.isNone)
            {
                builder.Append('\n').Append(m_bbCards.ToString());
            }

            if(m_drawFromPlayerDeck.value)
            {
                builder.Append("\nFrom Player Deck");
            }

            return builder.ToString();
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        DrawCards();
    }

    private void DrawCards()
    {
        List<Card> cards = new List<Card>();

        // Both sources can contribute, so a card present in both sets is instantiated twice; any
        // category outside the listed cases throws NotSupportedException.
        switch(m_cardCategory.value)
        {
            case CustomisationCard.CustomisationType.Style:
                if(!m_customisationCardSet.isNull)
                {
                    cards.AddRange(DrawStyleCards(m_customisationCardSet.value.Resolve().Cards, Player.Instance.Customisation.Gender, Player.Instance.Customisation.Ethnicity).ToList());
                }
                if(m_drawFromPlayerDeck.value)
                {
                    cards.AddRange(DrawStyleCards(Player.Instance.CustomisationCardSet.Cards, Player.Instance.Customisation.Gender, Player.Instance.Customisation.Ethnicity).ToList());
                }
                break;
            case CustomisationCard.CustomisationType.Gender:
            case CustomisationCard.CustomisationType.Origin:
            case CustomisationCard.CustomisationType.Sigil:
            case CustomisationCard.CustomisationType.Colour:
            case CustomisationCard.CustomisationType.Warpaint:
                if(!m_customisationCardSet.isNull)
                {
                    cards.AddRange(DrawCardOfType(m_customisationCardSet.value.Resolve().Cards, m_cardCategory.value).ToList());
                }
                if(m_drawFromPlayerDeck.value)
                {
                    cards.AddRange(DrawCardOfType(Player.Instance.CustomisationCardSet.Cards, m_cardCategory.value).ToList());
                }
                break;
            default:
                throw new System.NotSupportedException();
        }

        CardContainer deck = DeckManager.Instance.StartingDeck;
        foreach(Card card in cards)
        {
            // A fresh copy is created in the starting deck for each matched card and flagged as
            // instantiated on demand; the source cards themselves are not added.
            Card instance = Card.Create(card, deck, true);
            instance.CardData.InstantiatedOnDemand = true;

            if(m_bbCards != null && m_bbCards.value != null)
            {
                // Links are appended without clearing the list, so repeated runs accumulate
                // entries.
                m_bbCards.value.Add(new CardLink(instance));
            }
        }

        // Ends successfully even when no card matched.
        EndAction(true);
    }

    private IEnumerable<Card> DrawCardOfType(IEnumerable<Card> a_cards, CustomisationCard.CustomisationType a_type)
    {
        return a_cards.Where(c => c != null && (c as CustomisationCard).Type == a_type);
    }

    private IEnumerable<Card> DrawStyleCards(IEnumerable<Card> a_cards, PlayerGender a_gender, PlayerEthnicity a_ethnicity)
    {
        // Style matches require both the Style type and the player's current gender.
        return a_cards.Where(c => c != null && (c as CustomisationCard).Type == CustomisationCard.CustomisationType.Style && (c as CustomisationCard).Gender == a_gender);
    }

    /// <summary>
    /// Reports keywords from the configured set only, skipping null cards and cards without
    /// keywords; the player deck is not included.
    /// </summary>
    public IEnumerable<Keyword> Keywords
    {
        get
        {
            CardSet cardSet = m_customisationCardSet.isNull ? null : m_customisationCardSet.value.Resolve();

            if(cardSet != null)
            {
                foreach(Card card in cardSet.Cards)
                {
                    if(card != null && card.Keywords != null)
                    {
                        foreach(Keyword keyword in card.Keywords)
                        {
                            yield return keyword;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Yields at most one set, and none when the parameter is null or resolves to null.
    /// </summary>
    public IEnumerable<CardSet> GetCardSets()
    {
        CardSet cardSet = m_customisationCardSet.isNull ? null : m_customisationCardSet.value.Resolve();
        if(cardSet != null)
        {
            yield return cardSet;
        }
    }
}
