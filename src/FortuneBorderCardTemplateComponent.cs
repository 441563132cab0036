/*
 * Picks the top, centre and bottom border sprites of a fortune card from two inspector-set name
 * triples, a gain set and a pain set, chosen by the card's fortune type. The same three sprites
 * are exposed both as rarity-variable and as wear sprites, so anything restyling either list
 * touches all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class FortuneBorderCardTemplateComponent : CardTemplateComponent
{
    // top sprite
    [SerializeField]
    private UISprite m_topSprite;
    [SerializeField]
    private string m_topSpriteNameGain = "c_gain_border_top";
    [SerializeField]
    private string m_topSpriteNamePain = "c_pain_border_top";

    // centre sprite
    [SerializeField]
    private UISprite m_centreSprite;
    [SerializeField]
    private string m_centreSpriteNameGain = "c_gain_base";
    [SerializeField]
    private string m_centreSpriteNamePain = "c_pain_base";

    // bottom sprite
    [SerializeField]
    private UISprite m_bottomSprite;
    [SerializeField]
    private string m_bottomSpriteNameGain = "c_gain_border_bottom";
    [SerializeField]
    private string m_bottomSpriteNamePain = "c_pain_border_bottom";


    /// <summary>
    /// Yielded in top, centre, bottom order, matching the wear list below.
    /// </summary>
    public override IEnumerable<UISprite> RarityVariableSprites
    {
        get
        {
            yield return m_topSprite;
            yield return m_centreSprite;
            yield return m_bottomSprite;
        }
    }


    public override IEnumerable<UISprite> WearSprites
    {
        get
        {
            yield return m_topSprite;
            yield return m_centreSprite;
            yield return m_bottomSprite;
        }
    }

    public override void SetCard(Card a_card)
    {
        FortuneCard fortuneCard = a_card as FortuneCard;
        if (fortuneCard != null)
        {
            // Only Gain selects the gain names; every other fortune type falls through to the pain
            // names.
            if (fortuneCard.Type == FortuneCard.FortuneType.Gain)
            {
                m_topSprite.spriteName = m_topSpriteNameGain;
                m_centreSprite.spriteName = m_centreSpriteNameGain;
                m_bottomSprite.spriteName = m_bottomSpriteNameGain;
            }
            else
            {
                m_topSprite.spriteName = m_topSpriteNamePain;
                m_centreSprite.spriteName = m_centreSpriteNamePain;
                m_bottomSprite.spriteName = m_bottomSpriteNamePain;
            }
        }
        else
        {
            // A card that is not a fortune card blanks all three sprite names instead of keeping
            // the previous card's border.
            m_topSprite.spriteName = string.Empty;
            m_centreSprite.spriteName = string.Empty;
            m_bottomSprite.spriteName = string.Empty;
        }
    }
}
