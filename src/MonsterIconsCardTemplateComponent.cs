/*
 * Lays out a monster card's icons. A card whose AISpawnerPrefab is an AISpawnerGoal uses the
 * single infinite layout, and every other card uses the one standard layout matching its icon
 * count. The material and wear sprites are every UISprite under this object, looked up again on
 * each read.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterIconsCardTemplateComponent : CardTemplateComponent
{
    [SerializeField]
    private CardIconLayout m_infiniteLayout;
    [SerializeField]
    private List<CardIconLayout> m_standardLayouts = new List<CardIconLayout>();

    public List<CardIconLayout> StandardLayouts
    {
        get { return m_standardLayouts; }
    }

    public CardIconLayout InfiniteLayout
    {
        get { return m_infiniteLayout; }
    }

    public override IEnumerable<UISprite> RarityVariableSpritesMaterial
    {
        get { return this.GetComponentsInChildren<UISprite>(); }
    }

    public override IEnumerable<UISprite> WearSprites
    {
        get { return this.GetComponentsInChildren<UISprite>(); }
    }

    public override void SetCard(Card a_card)
    {
        MonsterCard monsterCard = a_card as MonsterCard;
        bool isInfinite = monsterCard.AISpawnerPrefab is AISpawnerGoal;

        if (isInfinite)
        {
            for (int i = 0; i < m_standardLayouts.Count; i++)
            {
                m_standardLayouts[i].gameObject.SetActive(false);
            }

            m_infiniteLayout.gameObject.SetActive(true);
            m_infiniteLayout.Set(monsterCard.Icons);
        }
        else
        {
            m_infiniteLayout.gameObject.SetActive(false);
            string[] icons = monsterCard.Icons;
            for (int i = 0; i < m_standardLayouts.Count; i++)
            {
                CardIconLayout layout = m_standardLayouts[i];
                // Standard layouts are indexed by icon count minus one, so three icons show only
                // layout 2. Null or zero icons, or more icons than layouts, leave every standard
                // layout hidden.
                if (icons != null && i == icons.Length - 1)
                {
                    layout.Set(icons);
                    layout.gameObject.SetActive(true);
                }
                else
                {
                    layout.gameObject.SetActive(false);
                }
            }
        }
    }
}
