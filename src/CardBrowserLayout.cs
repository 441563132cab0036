/*
 * Arranges cards around a centre index. The cards in the window PageStartIndex to PageEndIndex are
 * placed by the base layout relative to CentreIndex. Cards before and after the window are piled
 * on the left and right stack transforms, with their depth capped at m_stackLimit. Paging always
 * applies here, with no small-count mode. m_offset shifts page and stack positions alike.
 * GetVisibleCards returns the same index window that CalculateVisibility uses, without the base
 * container checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardBrowserLayout : CardContainerLayout {

    public int PageStartIndex
    {
        get
        {
            // With a page size of 5 and a centre of 10, this gives 10 - 5 + 3 = 8, and
            // PageEndIndex gives 10 + 5 - 3 = 12.
            return m_centreIndex - m_pageSize + Mathf.CeilToInt(m_pageSize * 0.5f);
        }
    }

    public int PageEndIndex
    {
        get
        {
            return m_centreIndex + m_pageSize - Mathf.CeilToInt(m_pageSize * 0.5f);
        }
    }

    public Vector3 Offset
    {
        set
        {
            m_offset = value;
        }
    }

    public int CentreIndex
    {
        get
        {
            return m_centreIndex;
        }
        set
        {
            m_centreIndex = value;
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

    [SerializeField]
    int m_pageSize;

    [SerializeField]
    int m_stackLimit = 3;

    [SerializeField]
    Transform m_leftStack;
    [SerializeField]
    Transform m_rightStack;

    [SerializeField]
    Vector3 m_stackSpacing;

    [SerializeField]
    bool m_reverseLeftStack;

    Vector3 m_offset;

    int m_centreIndex;

    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        if (a_index < PageStartIndex)
        {
            int index = (PageStartIndex - a_index) * -1;
            index = Mathf.Max(index, -m_stackLimit);

            // Flipping the sign makes the left stack grow along +m_stackSpacing instead of against
            // it.
            if (m_reverseLeftStack)
            {
                index *= -1;
            }

            return CalculateStackPosition(m_leftStack, index);
        }

        if (a_index > PageEndIndex)
        {
            int index = PageEndIndex - a_index;
            index = Mathf.Max(index, -m_stackLimit);

            return CalculateStackPosition(m_rightStack, index);
        }

        // Indexing from the centre puts the centre card at base position 0, with earlier cards at
        // negative offsets and later ones at positive offsets.
        int newIndex = a_index - m_centreIndex;

        return base.CalculatePosition(a_card, a_cards, newIndex) + m_offset;
    }

    protected override Quaternion CalculateRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        // Rotation looks up the card's position in the list by reference instead of using a_index.
        int index = a_cards.IndexOfRef(a_card);

        if (index < PageStartIndex)
        {
            return CalculateStackRotation(m_leftStack);
        }

        if (index > PageEndIndex)
        {
            return CalculateStackRotation(m_rightStack);
        }

        return base.CalculateRotation(a_card, a_cards, a_index);
    }

    protected override bool CalculateVisibility(CardContainer a_container, Card a_card, List<Card> a_cards, int a_index)
    {
        // Visible indices run from the page start minus the stack limit, inclusive, to the page
        // end plus the stack limit, exclusive.
        if (a_index < (PageStartIndex - m_stackLimit) || a_index >= (PageEndIndex + m_stackLimit))
        {
            return false;
        }

        return base.CalculateVisibility(a_container, a_card, a_cards, a_index);
    }


    Vector3 CalculateStackPosition(Transform a_stack, int a_index)
    {
        Vector3 offset = m_stackSpacing * a_index;

        Vector3 worldPos = a_stack.TransformPoint(offset);

        // Stack positions get m_offset too, so the whole browser moves together.
        return transform.parent.InverseTransformPoint(worldPos) + m_offset;
    }

    Quaternion CalculateStackRotation(Transform a_stack)
    {
        return Quaternion.Inverse(a_stack.localRotation);
    }

    /// <summary>
    /// Static so that it can read the private m_stackLimit of any layout. It checks indices only
    /// and skips the parent, hidden and layout model checks done by CalculateVisibility.
    /// </summary>
    public static List<Card> GetVisibleCards(CardBrowserLayout a_layout, CardContainer a_container)
    {
        List<Card> cards = new List<Card>();

        int pageStart = a_layout.PageStartIndex;
        int pageEnd = a_layout.PageEndIndex;

        for (int i = 0; i < a_container.Cards.Count; ++i)
        {
            if (i >= (pageStart - a_layout.m_stackLimit) && i < (pageEnd + a_layout.m_stackLimit))
            {
                cards.Add(a_container.Cards[i]);
            }
        }

        return cards;
    }

}
