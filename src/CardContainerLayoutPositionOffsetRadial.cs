/*
 * Moves each card around a circle in the XZ plane, leaving y alone. The angle is 360 divided by
 * the segment count, times the index plus m_indexOffset. With 4 segments and index 1, the angle is
 * 90 degrees, so x gains 0 and z drops by the radius, since z is subtracted.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainerLayoutPositionOffsetRadial : CardContainerLayoutPositionOffset
{
    [SerializeField]
    float m_radius;
    [SerializeField]
    float m_segments;
    [SerializeField]
    float m_indexOffset;

    public override Vector3 Apply(Vector3 a_pos, Card a_card, List<Card> a_cards, float a_index)
    {
        float angleOffset = (360.0f / m_segments) * (a_index + m_indexOffset) * Mathf.Deg2Rad;
        float x = m_radius * Mathf.Cos(angleOffset);
        float z = m_radius * Mathf.Sin(angleOffset);

        return new Vector3(a_pos.x + x, a_pos.y, a_pos.z - z);
    }
}
