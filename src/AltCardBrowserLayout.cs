/*
 * Lays out a container's cards in one of two modes, chosen by whether the card count is above the
 * page threshold. At or below the threshold, every card sits in a single row centred on the
 * layout. Above it, the cards from PageStartIndex to PageEndIndex form a centred page, and the
 * cards before and after the page pile up on the left and right stack transforms. Position,
 * rotation, IsPageCard and GetCardLocation pick the mode from m_cardCount, so a caller must set
 * CardCount before laying out. CalculateVisibility uses the list's own count instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class AltCardBrowserLayout : CardContainerLayout {

    public delegate void PageChangeDelegate();

    public enum CardLocation
    {
        Page,
        LeftStack,
        RightStack,
    }

    public int PageSize
    {
        get
        {
            return m_pageSize;
        }
    }

    public int PageThreshold
    {
        get
        {
            return m_pageThreshold;
        }
    }

    public int CardCount
    {
        set
        {
            m_cardCount = value;
        }
    }


    public Transform LeftStack
    {
        get
        {
            return m_leftStack;
        }
    }

    public Transform RightStack
    {
        get
        {
            return m_rightStack;
        }
    }

    /// <summary>
    /// Inclusive index of the last page card. For example, a start of 4 and a PageSize of 5 give 8.
    /// </summary>
    public int PageEndIndex
    {
        get
        {
            return PageStartIndex + PageSize - 1;
        }
    }

    /// <summary>
    /// Half the page size rounded down, so a size of 5 gives 2 and a size of 4 gives 2.
    /// </summary>
    public int PageCentreOffset
    {
        get
        {
            return Mathf.FloorToInt(PageSize * 0.5f);
        }
    }

    public int PageStartIndex
    {
        get
        {
            return m_pageStartIndex;
        }
        // OnPageChange fires only when the value actually changes, so assigning the current start
        // again raises no event.
        set
        {
            if (m_pageStartIndex != value)
            {
                m_pageStartIndex = value;
                if (OnPageChange != null)
                {
                    OnPageChange();
                }
            }
        }
    }

    [SerializeField]
    int m_pageSize;
    [SerializeField]
    int m_pageThreshold;

    [SerializeField]
    int m_stackLimit = 3;

    [SerializeField]
    Transform m_leftStack;
    [SerializeField]
    Transform m_rightStack;

    [SerializeField]
    Vector3 m_stackSpacing;

    /// <summary>
    /// Index of the first card shown on the page. It is changed only through PageStartIndex so that
    /// listeners are notified.
    /// </summary>
    int m_pageStartIndex;

    /// <summary>
    /// Set from outside through CardCount and compared with m_pageThreshold to pick between row and
    /// paged layout.
    /// </summary>
    int m_cardCount;

    public PageChangeDelegate OnPageChange;


    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        // Row mode shifts the base row back by half its length so it centres on the layout. With a
        // spacing of (1,0,0) and 3 cards, the offset is -1, so cards 0, 1 and 2 land at x -1, 0
        // and 1.
        if (m_cardCount <= m_pageThreshold)
        {
            Vector3 pos = base.CalculatePosition(a_card, a_cards, a_index);
            Vector3 offset = m_cardSpacing * (m_cardCount - 1) * -0.5f;

            return pos + offset;
        }
        if (a_index < PageStartIndex)
        {
            // Depth into the left stack, as a negative count of steps from the page start. With a
            // start of 5 and index 1 this gives -4, which the limit of 3 clamps to -3. Every card
            // beyond the limit therefore shares the deepest slot.
            int index = (PageStartIndex - a_index) * -1;
            index = Mathf.Max(index, -m_stackLimit);

            return CalculateStackPosition(m_leftStack, index);
        }

        int pageEndIndex = PageEndIndex;
        if (a_index > pageEndIndex)
        {
            // Also negative for cards past the page end. With an end of 8, index 10 gives -2.
            int index = pageEndIndex - a_index;
            index = Mathf.Max(index, -m_stackLimit);

            return CalculateStackPosition(m_rightStack, index);
        }

        // Page cards are indexed from the page start and centred on the full page width, even when
        // fewer cards remain to fill it.
        int newIndex = a_index - PageStartIndex;

        Vector3 centreOffset = m_cardSpacing * (PageSize - 1) * -0.5f;

        return base.CalculatePosition(a_card, a_cards, newIndex) + centreOffset;
    }

    protected override Quaternion CalculateRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        if (m_cardCount > m_pageThreshold)
        {
            if (a_index < PageStartIndex)
            {
                return CalculateStackRotation(m_leftStack);
            }

            int pageEndIndex = PageStartIndex + PageSize;
            if (a_index >= pageEndIndex)
            {
                return CalculateStackRotation(m_rightStack);
            }
        }

        return base.CalculateRotation(a_card, a_cards, a_index);
    }

    protected override bool CalculateVisibility(CardContainer a_container, Card a_card, List<Card> a_cards, int a_index)
    {
        if (a_cards.Count > m_pageThreshold)
        {
            // Outside paging, the visible window is from PageStartIndex minus the stack limit,
            // inclusive, up to PageEndIndex plus the stack limit, exclusive.
            int min = PageStartIndex - m_stackLimit;
            int max = PageEndIndex + m_stackLimit;
            if (a_index < min || a_index >= max)
            {
                return false;
            }
        }

        return base.CalculateVisibility(a_container, a_card, a_cards, a_index);
    }

    /// <summary>
    /// Counts every card as a page card when the layout is not paging.
    /// </summary>
    public bool IsPageCard(Card a_card, int a_index)
    {
        if (m_cardCount > m_pageThreshold)
        {
            if (a_index < PageStartIndex)
            {
                return false;
            }

            if (a_index >= (PageStartIndex + PageSize))
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// Scales the stack spacing by the negative depth in the stack's local space, converts it to
    /// world space, then into this object's parent space to match the base layout's coordinates.
    /// </summary>
    Vector3 CalculateStackPosition(Transform a_stack, int a_index)
    {
        Vector3 offset = m_stackSpacing * a_index;

        Vector3 worldPos = a_stack.TransformPoint(offset);

        return transform.parent.InverseTransformPoint(worldPos);
    }

    /// <summary>
    /// Stack cards take the inverse of the stack transform's local rotation.
    /// </summary>
    Quaternion CalculateStackRotation(Transform a_stack)
    {
        return Quaternion.Inverse(a_stack.localRotation);
    }

    public CardLocation GetCardLocation(Card a_card, List<Card> a_cards)
    {
        if (m_cardCount > m_pageThreshold)
        {
            // Finds the card's position in the list by reference, then classifies it against the
            // page bounds.
            int index = a_cards.IndexOfRef(a_card);
            if (index < PageStartIndex)
            {
                return CardLocation.LeftStack;
            }

            if (index > PageEndIndex)
            {
                return CardLocation.RightStack;
            }
        }

        return CardLocation.Page;
    }

}
