/*
 * Trait table for the adventure deck builder. It shows the builder's highlight traits, rebuilds
 * them whenever a card is chosen or dismissed, and lights the icons that match a hovered browser
 * card. The first icon is parented under the resource trait container and the rest get a null
 * parent, and the extra trials UI shows only when there is more than one icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAdventureDeckBuilderTraitTable : UIAdventureTraitTable
{
    [SerializeField]
    AdventureDeckBuilder m_deckBuilder;

    [SerializeField]
    Transform m_resourceTraitContainer;

    [SerializeField]
    Transition m_trialsAdditionalUI;



    protected override void CreateTraitIcons(IEnumerable<IconData> a_iconData)
    {
        // Example: with three traits, the first icon goes under m_resourceTraitContainer and the
        // other two do not; the count then exceeds 1, so the trials UI is shown.
        bool first = true;
        foreach (IconData data in a_iconData)
        {
            TraitIcon icon = null;

            if (first)
            {
                icon = CreateIcon(data, m_resourceTraitContainer);
                first = false;
            }
            else
            {
                icon = CreateIcon(data, null);
            }

            m_icons.Add(icon);
        }

        if (m_icons.Count > 1)
        {
            m_trialsAdditionalUI.SetAutoShow();
        }
        else
        {
            m_trialsAdditionalUI.SetAutoHide(false);
        }
    }


    void OnEnable()
    {
        AdventureDeckBuilder.Data data = m_deckBuilder.BuildData;

        // Handlers are attached only when build data exists; otherwise the table is emptied.
        // OnDisable removes them in either case, and in C# removing a handler that was never added
        // has no effect.
        if (data != null)
        {
            m_deckBuilder.OnBrowserCardHoveredEvent += OnCardHovered;
            m_deckBuilder.OnCardChosen += OnBuildChanged;
            m_deckBuilder.OnCardDismissed += OnBuildChanged;

            OnBuildChanged(null);
        }
        else
        {
            Set(null);
        }
    }


    void OnDisable()
    {
        if (m_deckBuilder != null)
        {
            m_deckBuilder.OnBrowserCardHoveredEvent -= OnCardHovered;
            m_deckBuilder.OnCardChosen -= OnBuildChanged;
            m_deckBuilder.OnCardDismissed -= OnBuildChanged;
        }
    }


    void OnBuildChanged(Card a_card)
    {
        Set(m_deckBuilder.HighlightTraits);
    }


    void OnCardHovered(CardContainer a_container, Card a_card, bool a_hovered)
    {
        // All highlights are cleared first, so only the newly hovered card's icons stay lit, and
        // an unhover leaves every icon off.
        for (int i = 0; i < Icons.Count; i++)
        {
            TraitIcon icon = Icons[i];
            icon.Highlight(false);
        }

        if (a_hovered)
        {
            foreach (TraitIcon icon in GetMatchingIcons(a_card))
            {
                icon.Highlight(true);
            }
        }
    }
}
