/*
 * Fills a card's title and type labels and activates the title variation whose type matches the
 * card, falling back to a default variation. Monster cards with no title text get a title built
 * from their count and their primary creature's label. SetVariation tracks the active object, so
 * at most one variation shows at a time.
 */
using System;
using UnityEngine;

public class CardInfoTitle : CardInfoComponent
{
    [SerializeField]
    private UILabel m_title;
    [SerializeField]
    private UILabel m_cardTypeLabel;
    [SerializeField]
    private GameObject m_defaultVariation;
    [SerializeField]
    private CardVariation[] m_variations;

    private GameObject mCurrentVariation;

    /// <summary>
    /// All variation containers start inactive, so only the default one is active after Awake.
    /// </summary>
    private void Awake()
    {
        foreach (var variation in m_variations)
        {
            variation.Container.SetActive(false);
        }
        
        this.SetVariation(m_defaultVariation);
    }

    public override void SetCard(Card a_card, CardInfoPanel a_cardInfoPanel)
    {
        // monster cards have a specific title generated from the AIs in the card
        // so ignore if a title already exists
        UIUtils.SetLabelText(m_title, a_card.Title, a_card.StringLibrary);
        var monsterCard = a_card as MonsterCard;
        // The generated title takes the card count as the first argument and the creature label,
        // read through the AI's string library, as the second; a count of 3 gives that creature's
        // name with 3.
        if(monsterCard != null && string.IsNullOrEmpty(m_title.text))
        {
            int number = monsterCard.Count;
            StringLink name = monsterCard.PrimaryAIRef.CreatureRef.Label;

            UIUtils.SetLabelText(m_title, UIStrings.Instance.MonsterCardTitle, UIManager.StringLibrary, number,
              new StringReaderParam(name, monsterCard.PrimaryAIRef.StringLibrary));
        }

        if (m_cardTypeLabel != null)
        {
            UIUtils.SetLabelText(m_cardTypeLabel, a_card.CardTypeString, a_card.StringLibrary,
              a_card.CardTypeStringParams);
        }

        this.UpdateVariation(a_card);
    }

    private void UpdateVariation(Card a_card)
    {
        // The first variation with a matching type wins, and unmatched types restore the default.
        foreach (var variation in m_variations)
        {
            if (variation.Type == a_card.CardType)
            {
                this.SetVariation(variation.Container);
                return;
            }
        }

        this.SetVariation(m_defaultVariation);
    }

    private void SetVariation(GameObject a_variation)
    {
        // Returning early when the variation is unchanged keeps the current object from being
        // switched off and on.
        if (mCurrentVariation == a_variation)
        {
            return;
        }

        if (mCurrentVariation != null)
        {
            mCurrentVariation.SetActive(false);
        }

        mCurrentVariation = a_variation;
        mCurrentVariation.SetActive(true);
    }

    [Serializable]
    private struct CardVariation
    {
        public CardType Type;
        public GameObject Container;
    }
}
