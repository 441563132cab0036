/*
 * Lights one of two half highlights while a card is hovered inside a container that hides its
 * selection: the bottom half for the container's first card, the top half for any other. It
 * listens to the card's hover event between SetCard and OnFree, and turns both halves off when the
 * pointer leaves or the container does not hide selection.
 */
using UnityEngine;

public class HalfHighlightCardTemplateComponent : CardTemplateComponent
{
    [SerializeField]
    private GameObject m_topHighlight;
    [SerializeField]
    private GameObject m_bottomHighlight;

    private bool m_top;

    private void Awake()
    {
        // Clear hover states
        m_topHighlight.SetActive(false);
        m_bottomHighlight.SetActive(false);
    }

    public override void SetCard(Card a_card)
    {
        a_card.OnHovered += HandleOnCardHovered;
    }

    protected override void OnFree(Card a_card)
    {
        a_card.OnHovered -= HandleOnCardHovered;
    }

    private void HandleOnCardHovered(Card a_card, bool a_isOver)
    {
        if (a_card.Container != null && a_card.Container.HideSelection)
        {
            if (a_isOver)
            {
                if (a_card.Container.Cards.Count > 0 && a_card.Container.Cards[0] == a_card)
                {
                    m_bottomHighlight.SetActive(true);
                }
                else
                {
                    m_topHighlight.SetActive(true);
                }
            }
            else
            {
                m_topHighlight.SetActive(false);
                m_bottomHighlight.SetActive(false);
            }
        }
        else
        {
            m_topHighlight.SetActive(false);
            m_bottomHighlight.SetActive(false);
        }
    }
}
