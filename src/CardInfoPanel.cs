/*
 * Shows one card in a panel. Set destroys the previous layout, chooses a layout prefab by card
 * kind, instantiates it under the pivot, fills it, and styles the background by card type. A panel
 * may reference another panel to compare against; it then uses the grey style, and each Set
 * refreshes that other panel. Set with null only starts the hide transition and keeps the existing
 * layout object.
 */
using System;
using UnityEngine;

public class CardInfoPanel : MonoBehaviour
{
    [SerializeField]
    private CardInfoLayout m_defaultLayout;
    [SerializeField]
    private CardInfoLayout m_defaultEquipmentLayout;
    [SerializeField]
    private CardInfoLayout m_weaponCardLayout;
    [SerializeField]
    private CardInfoLayout m_defenceEquipmentCardLayout;
    [SerializeField]
    private CardInfoLayout m_artifactCardLayout;
    [SerializeField]
    private CardInfoLayout m_blessingCardLayout;
    [SerializeField]
    private CardInfoLayout m_curseCardLayout;
    [SerializeField]
    private CardInfoLayout m_trialCardLayout;
    [SerializeField]
    private Transition m_transition;
    [SerializeField]
    private Transform m_layoutPivot;

    /// <summary>
    /// When this is assigned, the background uses the grey style and stat widgets compare against
    /// that panel's card.
    /// </summary>
    [SerializeField]
    private CardInfoPanel m_compareTo;

    [Header("Style")]
    [SerializeField]
    private bool m_flippedPanel;

    [SerializeField]
    private CardInfoStyle m_defaultInfoStyle;
    [SerializeField]
    private CardInfoStyle m_greyInfoStyle;
    [SerializeField]
    private CardInfoStyle[] m_infoStyles;

    [Header("Sprites and Textures")]
    [SerializeField]
    private UISprite m_backgroundSprite;
    [SerializeField]
    private UISprite m_blackBackgroundSprite;
    [SerializeField]
    private UITexture m_backgroundTexture;
    [SerializeField]
    private UITexture m_tiledBackgroundTexture;

    private Card m_card;

    protected CardInfoLayout m_layout;

    public Card Card
    {
        get { return m_card; }
    }

    public CardInfoPanel CompareTo
    {
        get { return m_compareTo; }
    }

    /// <summary>
    /// Mirrors all four background graphics horizontally; all four references must be assigned when
    /// m_flippedPanel is set.
    /// </summary>
    private void Awake()
    {
        // Flip (reverse) the panel sprites and textures when we want a flipped version
        if (m_flippedPanel)
        {
            m_backgroundSprite.flip = UIBasicSprite.Flip.Horizontally;
            m_backgroundTexture.flip = UIBasicSprite.Flip.Horizontally;
            m_blackBackgroundSprite.flip = UIBasicSprite.Flip.Horizontally;
            m_tiledBackgroundTexture.flip = UIBasicSprite.Flip.Horizontally;
        }
    }

    public void Set(Card a_card, float a_showDelay = 0)
    {
        m_card = a_card;

        if (m_card == null)
        {
            m_transition.SetAutoHide(false);
        }
        else
        {
            if (m_layout != null)
            {
                // The old layout is destroyed before the new one is made, so the panel tracks only
                // one layout instance.
                Destroy(m_layout.gameObject);
            }

            UpdateBackground(m_card);

            m_transition.SetAutoShow(a_showDelay, false);

            CardInfoLayout layout = GetLayout(m_card);
            if (layout != null)
            {
                // The chosen entry is a prefab; if it is active, the layout's Awake builds its
                // children during this call, before SetCard runs.
                m_layout = ObjectUtils.Instantiate<CardInfoLayout>(layout, m_layoutPivot, true);
                m_layout.SetCard(m_card, this);
            }

            if (CompareTo != null)
            {
                // Lets the compared panel rerun its layout's OnRefresh with its own card, so its
                // comparison widgets update.
                CompareTo.Refresh();
            }
        }
    }

    public void Refresh()
    {
        if (m_card != null && m_layout != null)
        {
            m_layout.Refresh(m_card, this);
        }
    }

    /// <summary>
    /// Equipment checks run in a fixed order: weapon, defence and artifact layouts, then rings and
    /// token-upgraded equipment on the weapon layout, then the default equipment layout. An
    /// unassigned weapon, defence or artifact layout falls through to the next check. For example,
    /// an artifact with no artifact layout, no ring and no token owner gets the default equipment
    /// layout.
    /// </summary>
    private CardInfoLayout GetLayout(Card a_card)
    {
        if (a_card is EquipmentCard)
        {
            var equipmentCard = a_card as EquipmentCard;
            if (equipmentCard.Equipment is WeaponRef && m_weaponCardLayout != null)
            {
                return m_weaponCardLayout;
            }

            if (equipmentCard.Equipment is DefenceEquipmentRef && m_defenceEquipmentCardLayout != null)
            {
                return m_defenceEquipmentCardLayout;
            }

            if (equipmentCard.Equipment is ArtifactRef && m_artifactCardLayout != null)
            {
                return m_artifactCardLayout;
            }

            if (equipmentCard.Equipment is RingRef)
            {
                return m_weaponCardLayout;
            }
            
            // equipment being upgraded with tokens share the same layout as the ring
            if (equipmentCard.TokenOwner != null)
            {
                return m_weaponCardLayout;
            }

            if (m_defaultEquipmentLayout != null)
            {
                return m_defaultEquipmentLayout;
            }
        }

        if (a_card is FortuneCard)
        {
            // Fortune cards that are neither a blessing nor a curse go on to the trial check and
            // then to the default layout.
            if (a_card.CardType == CardType.Blessing)
            {
                return m_blessingCardLayout;
            }
            else if (a_card.CardType == CardType.Curse)
            {
                return m_curseCardLayout;
            }
        }

        if (a_card is TrialCard && m_trialCardLayout != null)
        {
            return m_trialCardLayout;
        }

        return m_defaultLayout;
    }

    private void UpdateBackground(Card a_card)
    {
        // A comparing panel always uses the grey style, whatever the card type.
        CardInfoStyle cardInfoStyle = this.CompareTo != null ? m_greyInfoStyle : this.GetStyleForCard(a_card);

        if (m_backgroundSprite != null)
        {
            m_backgroundSprite.color = cardInfoStyle.BackgroundColour;
        }

        if (m_backgroundTexture != null && m_tiledBackgroundTexture != null)
        {
            // Only one background texture is active at a time: the tiled one for Tiled styles, the
            // plain one otherwise. Both must be assigned for either to change.
            if (cardInfoStyle.Type == PanelType.Tiled)
            {
                m_tiledBackgroundTexture.mainTexture = cardInfoStyle.BackgroundTexture;
                m_tiledBackgroundTexture.color = cardInfoStyle.BackgroundTextureTint;

                m_backgroundTexture.gameObject.SetActive(false);
                m_tiledBackgroundTexture.gameObject.SetActive(true);
            }
            else
            {
                m_backgroundTexture.mainTexture = cardInfoStyle.BackgroundTexture;
                m_backgroundTexture.color = cardInfoStyle.BackgroundTextureTint;

                m_backgroundTexture.gameObject.SetActive(true);
                m_tiledBackgroundTexture.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the first style whose card type matches, so earlier entries win over duplicates;
    /// m_defaultInfoStyle covers types with no entry.
    /// </summary>
    private CardInfoStyle GetStyleForCard(Card a_card)
    {
        foreach (CardInfoStyle style in m_infoStyles)
        {
            if (style.CardType == a_card.CardType)
            {
                return style;
            }
        }
        
        return m_defaultInfoStyle;
    }

    [Serializable]
    public struct CardInfoStyle
    {
        public CardType CardType;
        public Color BackgroundColour;
        public Texture BackgroundTexture;
        public Color BackgroundTextureTint;
        public PanelType Type;
    }

    public enum PanelType
    {
        Default, 
        Tiled
    }
}
