/*
 * Places cards on a circle of radius m_radius, measured from a movable front card, and rotates the
 * container so that front card can face forward. NextIndex clamps the requested index, stores it
 * and raises OnFrontIndexChanged. CalculatePosition and CalculateContainerRotation both turn
 * FrontCardIndex into angles through CalculateAngle, so cards and container move together. When
 * the dual-card option is on and there are exactly two cards, positions and rotations come from
 * four scene transforms instead of the circle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarouselLayout : CardContainerLayout
{
    [SerializeField]
    private int m_forwardItemCount = 3;

    [SerializeField]
    private int m_forwardAngle = 180;

    [SerializeField]
    private Vector3 m_globalRotation;

    [SerializeField]
    private float m_radius;

    [Header("Dual Card Layout")]

    [SerializeField]
    private bool m_usePreDefinedDualCardPositions = false;

    [SerializeField]
    private Transform m_leftCardPosition;

    [SerializeField]
    private Transform m_leftForwardPosition;

    [SerializeField]
    private Transform m_rightCardPosition;

    [SerializeField]
    private Transform m_rightForwardPosition;

    private bool m_initialised = false;
    private int m_frontCardIndex;

    public delegate void IndexDelegte(int a_index);
    public IndexDelegte OnFrontIndexChanged;

    public bool Initialised
    {
        set { m_initialised = value; }
        get { return m_initialised; }
    }

    public int FrontCardIndex
    {
        
        get 
        {
            if (m_usePreDefinedDualCardPositions)
            {

                // Until Initialised is set to true, the dual-card layout reports card 0 as the
                // front card, whatever m_frontCardIndex holds.
                return m_initialised ? m_frontCardIndex : 0;
            }
            else
            {
                return m_frontCardIndex;
            }
        }
    }

    public Vector3 StartingRotation { get => m_globalRotation; }

    public void ResetLayout()
    {
        m_frontCardIndex = 0;
    }

    public void NextIndex(int a_index, int a_numCards)
    {
        int index = a_index;
        index = ClampIndex(index, a_numCards);

        // The listener fires only when the clamped index actually differs from the stored one.
        if(m_frontCardIndex != index)
        {
            m_frontCardIndex = index;

            if (OnFrontIndexChanged != null)
                OnFrontIndexChanged(m_frontCardIndex);
        }
    }

    public int ClampIndex(int a_index, int a_numCards)
    {
        // With two cards the index stops at the ends (-1 gives 0, 2 gives 1). With any other count
        // it wraps: for 5 cards, -1 gives 4 and 5 gives 0.
        if (a_index < 0)
            return a_numCards == 2 ? 0 : a_numCards - 1;
        else if (a_index >= a_numCards)
            return a_numCards == 2 ? a_numCards - 1 : 0;

        return a_index;
    }

    public int WrapIndex(int a_index, int a_numCards)
    {
        // Adds one lap for negative input only: with 5 cards, -2 gives 3. Non-negative indices
        // pass through unchanged.
        if (a_index < 0)
            return a_numCards + a_index;
        return a_index;
    }

    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        float x = 0f;
        float y = 0f;

        // The count is 2 here, so a_index is 0 or 1. Each side uses its forward transform when it
        // is the front card and its resting transform otherwise.
        if(m_usePreDefinedDualCardPositions && a_cards.Count == 2)
        {
            switch (a_index)
            {
                case 0:
                    if (a_index == FrontCardIndex)
                        return m_leftForwardPosition.localPosition;
                    else
                        return m_leftCardPosition.localPosition;

                case 1:
                    if (a_index == FrontCardIndex)
                        return m_rightForwardPosition.localPosition;
                    else
                        return m_rightCardPosition.localPosition;
            }
        }

        // Measured relative to the front card, so the front card gets relative index 0 and angle
        // 2π. That puts it at (0, radius), because sin is 0 and cos is 1.
        float angle = CalculateAngle(WrapIndex(a_index - FrontCardIndex, a_cards.Count), a_cards.Count);

        x = Mathf.Sin(angle) * m_radius;
        y = Mathf.Cos(angle) * m_radius;

        return new Vector3(x, y, 0f);
    }

    protected override Quaternion CalculateRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        if (m_usePreDefinedDualCardPositions && a_cards.Count == 2)
        {
            switch (a_index)
            {
                case 0:
                    if (a_index == FrontCardIndex)
                        return m_leftForwardPosition.localRotation;
                    else
                        return m_leftCardPosition.localRotation;

                case 1:
                    if (a_index == FrontCardIndex)
                        return m_rightForwardPosition.localRotation;
                    else
                        return m_rightCardPosition.localRotation;
            }
        }

        return base.CalculateRotation(a_card, a_cards, a_index);
    }

    private float CalculateAngle(int a_index, int a_numCards)
    {
        if (a_numCards == 0)
            return 0f;

        int index = a_index;

        float angle = Mathf.PI * 2f;
        // m_forwardItemCount / 2 is integer division before flooring, so a forward count of 3
        // gives halfCount 1.
        int halfCount = Mathf.FloorToInt(m_forwardItemCount / 2);

        float startAngle = (m_forwardAngle) * Mathf.Deg2Rad;
        float endAngle = (360 - m_forwardAngle) * Mathf.Deg2Rad;

        if (index == 0)
        {
        }
        else if (index <= halfCount)
        {
            // Cards just after the front card split half of the forward arc. With a forward angle
            // of 180 and halfCount 1, relative index 1 gets 2π + π/2.
            angle += ((startAngle / 2f) / halfCount) * index;
        }
        else if (index >= a_numCards - halfCount)
        {
            // Cards counted back from the end mirror the forward ones. With 6 cards, index 5 gives
            // endIndex 1 and an angle of 2π − π/2.
            int endIndex = a_numCards - index;
            angle -= ((startAngle / 2f) / halfCount) * endIndex;
        }
        else
        {
            // Middle cards start past half the forward arc and step by the remaining arc divided
            // by the card count. With 6 cards and 180°, index 2 gives 2π + π/2 + 2·(π/6).
            angle += (startAngle / 2f) + (endAngle / a_numCards) * index;
        }

        return angle;
    }

    public Quaternion CalculateContainerRotation(int a_numCards)
    {
        // Subtracts the angle for FrontCardIndex, in degrees, from the configured Z rotation. For
        // index 0 that angle is 360°, which leaves the Z rotation effectively unchanged.
        float angle = CalculateAngle(FrontCardIndex, a_numCards);
        Quaternion q = Quaternion.Euler(m_globalRotation.x, m_globalRotation.y, m_globalRotation.z - (angle * Mathf.Rad2Deg));
        
        return q;
    }
}
