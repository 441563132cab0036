/*
 * Arranges cards evenly around a horizontal circle of m_radius, split into CardCapacity slots set
 * from outside rather than by the current card count. Each card is turned about Y to match its
 * slot. When ObeyCardFlip is on, a flipped card gets an extra 180° Z roll and its Y turn reversed.
 */
using System.Collections.Generic;
using UnityEngine;

public class WheelSpinLayout : CardContainerLayout
{
    [SerializeField]
    private float m_radius;

    [SerializeField]
    private Vector3 m_selectedPosition;

    [SerializeField]
    private Vector3 m_selectedRotation;

    private int m_cardCapacity;

    public int CardCapacity
    {
        get { return m_cardCapacity;}
        set { m_cardCapacity = value; }
    }
    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        float fullCapacity = m_cardCapacity;
        float index = a_index;
        // With capacity 8, index 2 gives 90°, placing the card at x = −radius, z = 0. Index 0 sits
        // at (0, 0, −radius).
        float angle = 360f / fullCapacity * index;

        float x = m_radius * -Mathf.Sin(angle * Mathf.Deg2Rad);
        float y = 0;
        float z = m_radius * -Mathf.Cos(angle * Mathf.Deg2Rad);

        return new Vector3(x,y,z);
    }

    protected override Quaternion CalculateRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        float fullCapacity = m_cardCapacity;
        // The slot for the rotation comes from a reference lookup of the card, not from a_index.
        float index = a_cards.IndexOfRef(a_card);

        Vector3 m_hackSelectedRotation = m_selectedRotation;

        bool flip = ObeyCardFlip && a_card.Flipped;
        if (flip)
        {
            m_hackSelectedRotation = m_hackSelectedRotation + new Vector3(0f,0f,180f);
        }

        float y = -(360f / fullCapacity) * index;

        if (flip)
        {
            y *= -1f;
        }
        // The slot angle replaces the configured Y rotation. With capacity 8, index 2 gets −90°,
        // or +90° when flipped.
        m_hackSelectedRotation.y = y;
        
        return Quaternion.Euler(m_hackSelectedRotation);
    }

    public override void OnCardHovered(Card a_card, List<Card> a_cards, bool a_selected)
    {
        base.OnCardHovered(a_card, a_cards, a_selected);

        if (a_selected)
        {
        }
    }
}
