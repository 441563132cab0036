/*
 * Lays out an inventory as a page of cards around m_centreIndex. Cards before the page are piled
 * on m_leftStack and cards after it on m_rightStack. UpdateCentreIndex clamps and moves the centre
 * and raises OnChangePageIndex; positions and rotations then follow from the page bounds derived
 * from that centre. Page cards use the base layout with the centre card at index 0, and every
 * position adds m_offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIInventoryExpandLayout : CardContainerLayout
{
    [SerializeField]
    private int m_pageSize;

    [SerializeField]
    private Transform m_leftStack;

    [SerializeField]
    private Transform m_rightStack;

    [SerializeField]
    private Vector3 m_stackSpacing;

    private Vector3 m_offset;

    private int m_centreIndex = 0;

    public delegate void OnChangePageIndexHandler();
    public OnChangePageIndexHandler OnChangePageIndex;

    /// <summary>
    /// Half the page size is floored on each side. Page size 5 with centre 7 gives cards 5 to 9
    /// inclusive. Size 4 also gives 5 to 9, one more card than m_pageSize.
    /// </summary>
    public int PageStartIndex { get { return m_centreIndex - Mathf.FloorToInt(m_pageSize * 0.5f); } }

    public int PageEndIndex { get { return m_centreIndex + Mathf.FloorToInt(m_pageSize * 0.5f); } }

    public Vector3 Offset { set { m_offset = value; } }

    public int CentreIndex { get { return m_centreIndex; } }

    public Transform LeftStack { get { return m_leftStack; } }

    public Transform RightStack { get { return m_rightStack; } }

    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        if (a_index < PageStartIndex)
        {
            return CalculateStackPosition(m_leftStack, (PageStartIndex - a_index) * -1);
        }
        else if (a_index > PageEndIndex)
        {
            return CalculateStackPosition(m_rightStack, PageEndIndex - a_index );
        }
        else
        {
            int index = a_index - m_centreIndex;
            // The centre card maps to base index 0, and cards to its left get negative indices.
            return base.CalculatePosition(a_card, a_cards, index) + m_offset;
        }
    }

    protected override Quaternion CalculateRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        // The page test uses the card's position found by reference lookup, while the base
        // rotation receives a_index.
        int index = a_cards.IndexOfRef(a_card);

        if(index < PageStartIndex)
        {
            return CalculateStackRotation(m_leftStack);
        }
        else if(index > PageEndIndex)
        {
            return CalculateStackRotation(m_rightStack);
        }
        else
        {
            return base.CalculateRotation(a_card, a_cards, a_index);
        }
    }

    private Vector3 CalculateStackPosition(Transform a_stack, int a_index)
    {
        // Spacing is applied in the stack transform's local space, then converted into the local
        // space of this object's parent.
        Vector3 localPosition = m_stackSpacing * a_index;
        Vector3 worldPosition = a_stack.TransformPoint(localPosition);
        return this.transform.parent.InverseTransformPoint(worldPosition) + m_offset;
    }

    private Quaternion CalculateStackRotation(Transform a_stack)
    {
        return Quaternion.Inverse(a_stack.localRotation);
    }

    public bool UpdateCentreIndex(int a_newIndex, List<Card> a_cards)
    {
        int prevIndex = CentreIndex;

        a_newIndex = Mathf.Clamp(a_newIndex, 0, a_cards.Count -1);

        if (prevIndex != a_newIndex)
        {
            m_centreIndex = a_newIndex;
            if (OnChangePageIndex != null)
                OnChangePageIndex();

            // Returns whether the centre moved, so callers can skip relayout when it did not.
            return true;
        }

        return false;
    }

}
