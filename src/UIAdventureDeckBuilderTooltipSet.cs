/*
 * Shows one of three deck builder tooltips beside a hovered card and hides them all when the hover
 * ends. Hovering the choice browser shows the choice tooltip. Hovering the deck browser shows the
 * chosen tooltip, or the locked one when the current mode cannot remove cards. SetTooltip shows
 * the requested tooltip, hides the other two, and then slides this object horizontally over the
 * card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIAdventureDeckBuilderTooltipSet : MonoBehaviour
{
    [SerializeField]
    AdventureDeckBuilder m_deckBuilder;

    [SerializeField]
    DeckBuilderTooltip m_choiceTooltip;

    [SerializeField]
    DeckBuilderTooltip m_chosenTooltip;

    [SerializeField]
    DeckBuilderTooltip m_chosenLockedToolip;


    IEnumerable<DeckBuilderTooltip> Tooltips
    {
        get
        {
            yield return m_choiceTooltip;
            yield return m_chosenTooltip;
            yield return m_chosenLockedToolip;
        }
    }


    void Start()
    {
        m_deckBuilder.ChoiceBrowser.OnPageCardHovered += OnChoiceCardHovered;
        m_deckBuilder.DeckBrowser.OnPageCardHovered += OnDeckCardHovered;

        ClearTooltip();
    }


    void SetTooltip(DeckBuilderTooltip a_tooltip, Card a_card, CardContainer a_container, IStringLibraryReader a_reader, params object [] a_params)
    {
        foreach (DeckBuilderTooltip tooltip in Tooltips)
        {
            // ClearTooltip passes a null tooltip, which matches none of the three, so all of them
            // are hidden.
            if (tooltip == a_tooltip)
            {
                tooltip.Show(a_reader, a_params);
            }
            else
            {
                tooltip.Hide();
            }
        }

        // Positioning is skipped when there is no card or container, as on a clear.
        if (a_card != null && a_container != null)
        {
            MoveTo(a_card, a_container);
        }
    }


    void ClearTooltip()
    {
        SetTooltip(null, null, null, null);
    }


    void OnChoiceCardHovered(CardContainer a_container, Card a_card, bool a_hover)
    {
        if (a_hover)
        {
            SetTooltip(m_choiceTooltip, a_card, a_container, null);
        }
        else
        {
            ClearTooltip();
        }
    }


    void OnDeckCardHovered(CardContainer a_container, Card a_card, bool a_hover)
    {
        if (a_hover)
        {
            DeckBuilderTooltip tooltip = m_chosenTooltip;

            // The locked variant is picked when the current mode does not allow removing cards
            // from the deck.
            if (!m_deckBuilder.CurrentMode.CanRemove)
            {
                tooltip = m_chosenLockedToolip;
            }

            SetTooltip(tooltip, a_card, a_container, null);
        }
        else
        {
            ClearTooltip();
        }
    }


    void MoveTo(Card a_card, CardContainer a_container)
    {
        // The card's position comes in the layout's local space. It is turned into world space
        // through the layout transform, then into screen space with the 3D UI camera, then back
        // into world space with the 2D UI camera.
        Vector3 layoutPoint = a_container.GetCardPosition(a_card, a_container.Cards, a_container.Cards.IndexOfRef(a_card));

        Vector3 screenPoint = UI3D.Instance.UICamera.cachedCamera.WorldToScreenPoint(a_container.Layout.transform.TransformPoint(layoutPoint));

        Vector3 position = transform.position;
        // Only x is copied, so the tooltip keeps its own height and depth and just follows the
        // card sideways.
        position.x = UI2D.Instance.UICamera.cachedCamera.ScreenToWorldPoint(screenPoint).x;
        transform.position = position;
    }
}
