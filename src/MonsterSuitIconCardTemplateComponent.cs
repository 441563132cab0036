using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Displays the suit icon relevant to the monster it represents.
/// </summary>
public class MonsterSuitIconCardTemplateComponent : CardTemplateComponent
{
    [SerializeField]
    private UISprite m_sprite;

    public UISprite Sprite
    {
        get { return m_sprite; }
    }

    /// <summary>
    /// The suit sprite takes both rarity material and wear styling.
    /// </summary>
    public override IEnumerable<UISprite> RarityVariableSpritesMaterial
    {
        get
        {
            yield return m_sprite;
        }
    }

    public override IEnumerable<UISprite> WearSprites
    {
        get
        {
            yield return m_sprite;
        }
    }

    public override void SetCard(Card a_card)
    {
        MonsterCard monsterCard = a_card as MonsterCard;

        // Non-monster cards leave the previous sprite name in place.
        if (monsterCard != null)
        {
            // Point to the monster's suit icon
            m_sprite.spriteName = monsterCard.SuitIcon;
        }
    }
}
