/*
 * Places cards on a circle in the X–Z plane at height m_posY, adding the base position's x to X
 * and its y to Z. The circle is split into m_cardCount slots, independent of how many cards are in
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RadialLayout : CardContainerLayout
{
    [SerializeField]
    private float m_radius;

    [SerializeField]
    private int m_cardCount;

    [SerializeField]
    private float m_offset;

    [SerializeField]
    private float m_posY;

    [SerializeField]
    private Vector2 m_scale = Vector2.one;

    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        Vector3 p = base.CalculatePosition(a_card, a_cards, a_index);

        int index = a_index;

        // m_offset is measured in slots: with 8 slots and an offset of 0.5, index 0 sits at π/8.
        float angle = ((2f * Mathf.PI) / m_cardCount) * index + ((2f * Mathf.PI) / m_cardCount * m_offset);
        float x = Mathf.Sin(angle) * m_radius + p.x;

        if (m_scale.x != 1f)
        {
            // Multiplies by |x|/radius·scale, so a point at full radius is scaled by m_scale.x and
            // nearer points less. This pulls the curve toward the centre line.
            x *= Mathf.Abs(x) / m_radius * m_scale.x;
        }

        float z = Mathf.Cos(angle) * m_radius  + p.y;

        if (m_scale.y != 1f)
        {
            z *= Mathf.Abs(z) / m_radius * m_scale.y;
        }

        return new Vector3(x, m_posY, z);
    }
}
