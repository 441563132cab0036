/*
 * Lays out a fanned hand. Each card's rotation is its index times a per-card rotation, and its
 * position sits on a circle of m_radius at that rotation's Y angle, plus per-index spacing. Past
 * m_cardCap, spacing and rotation switch to the capped values. A hovered or brought-forward card
 * is zoomed: it moves out by m_cardZoom.z and up to m_cardZoom.y, and the cards on either side
 * tilt by m_cardZoomRotationOffset. m_startingOffset shifts every index.
 */
using UnityEngine;
using System.Collections.Generic;

public class HandLayout : CardContainerLayout
{
    // members
    [SerializeField] float m_radius = 0f;
    [SerializeField] Vector3 m_cardZoom = new Vector3();
    [SerializeField] Vector3 m_cardZoomRotationOffset = new Vector3();

    [SerializeField] int m_cardCap = 0;
    [SerializeField] Vector3 m_cappedSpacing = new Vector3();
    [SerializeField] Vector3 m_cappedRotation = new Vector3();

    [SerializeField] int m_startingOffset = 0;

    /// <summary>
    /// -1 while no card is zoomed.
    /// </summary>
    int m_zoomedCardIndex = -1;

    // properties
    public int StartingOffset
    {
        set
        {
            m_startingOffset = value;
        }
    }

    int ZoomedCardIndex
    {
        get { return m_zoomedCardIndex + m_startingOffset; }
    }

    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        int index = a_index + m_startingOffset;

        // The zoomed card sits farther out by m_cardZoom.z.
        float r = ZoomedCardIndex == index ? m_radius + m_cardZoom.z : m_radius;

        Quaternion rotation = CalculateRotation(a_card, a_cards, a_index);
        // The card's Y angle places it on the circle: x = -r sin θ, z = r cos θ. Example: r = 10
        // and θ = 90° give x = -10 and z ≈ 0.
        float theta = rotation.eulerAngles.y;

        float x = r * -Mathf.Sin(theta * Mathf.Deg2Rad) + GetOffset(index, m_cardSpacing, m_cappedSpacing).x;
        float y = GetOffset(index, m_cardSpacing, m_cappedSpacing).y;
        if (ZoomedCardIndex == index)
        {
            y = m_cardZoom.y;
        }
        else if (ZoomedCardIndex >= 0 && index < ZoomedCardIndex)
        {
            // Cards before the zoomed card take the Y offset of their distance to it instead of
            // their own index.
            y = GetOffset(ZoomedCardIndex - index, m_cardSpacing, m_cappedSpacing).y;
        }
        float z = r * Mathf.Cos(theta * Mathf.Deg2Rad) + GetOffset(index, m_cardSpacing, m_cappedSpacing).z;

        return new Vector3(x, y, z);
    }

    protected override Quaternion CalculateRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        // The index comes from the card's position in the list, not from a_index.
        int index = a_cards.IndexOfRef(a_card) + m_startingOffset;

        Vector3 additionalRotation = Vector3.zero;
        // Cards after the zoomed card tilt by minus the zoom rotation offset, and cards before it
        // tilt by plus the offset.
        if (ZoomedCardIndex >= 0)
        {
            if (index > ZoomedCardIndex)
            {
                additionalRotation -= m_cardZoomRotationOffset;
            }
            else if (index < ZoomedCardIndex)
            {
                additionalRotation += m_cardZoomRotationOffset;
            }
        }

        Vector3 rotationOffset = GetOffset(index, m_rotation, m_cappedRotation) + additionalRotation;

        // Under ObeyCardFlip, flipped cards get an extra -180° on Z.
        return (ObeyCardFlip && a_card.Flipped) ?
			Quaternion.Euler(rotationOffset - new Vector3(0f, 0f, 180f)) :
			Quaternion.Euler(rotationOffset);
    }

    public override void OnCardHovered(Card a_card, List<Card> a_cards, bool a_selected)
    {
        base.OnCardHovered(a_card, a_cards, a_selected);

        // Hovering sets the zoom index to the card's list index, and unhovering clears it to -1.
        m_zoomedCardIndex = a_selected ? a_cards.IndexOfRef(a_card) : -1;

        if (a_selected)
        {
            // Raises the hovered card by m_cardZoom.y straight away, before any reposition.
            Vector3 position = a_card.transform.localPosition;
            position.y += m_cardZoom.y;
            a_card.transform.localPosition = position;
        }
    }

    public void BringToFrontStart(Card a_card, List<Card> a_cards)
    {
        m_zoomedCardIndex = a_cards.IndexOfRef(a_card) + m_startingOffset;
    }

    public void BringToFrontStop(Card a_card, List<Card> a_cards)
    {
        // Only clears the zoom if this card is the one currently zoomed.
        if (ZoomedCardIndex == a_cards.IndexOfRef(a_card) + m_startingOffset)
        {
            m_zoomedCardIndex = -1;
        }
    }

    /// <summary>
    /// Each index gets the base offset for every step up to the cap, plus the capped offset for
    /// every step beyond it. Example: m_cardCap 5, no starting offset and index 7 give base × 5 +
    /// capped × 2.
    /// </summary>
    Vector3 GetOffset(int a_index, Vector3 a_baseOffset, Vector3 a_cappedOffset)
    {        
        int cardCap = m_cardCap + m_startingOffset;

        int cappedIndex = cardCap <= m_startingOffset ? a_index : Mathf.Min(a_index, cardCap);
        Vector3 offset = a_baseOffset * cappedIndex;

        int cappedOveflowIndex = a_index - cardCap;
        if (cappedOveflowIndex > 0)
        {
            offset += a_cappedOffset * cappedOveflowIndex;
        }

        return offset;
    }
}
