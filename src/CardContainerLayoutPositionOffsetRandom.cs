/*
 * Adds an independent random offset on each axis, drawn from that axis's range on every call.
 * Positions therefore change on each layout pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainerLayoutPositionOffsetRandom : CardContainerLayoutPositionOffset
{
    [SerializeField]
    Vector2 m_xRange;
    [SerializeField]
    Vector2 m_yRange;
    [SerializeField]
    Vector2 m_zRange;

    public override Vector3 Apply(Vector3 a_pos, Card a_card, List<Card> a_cards, float a_index)
    {
        float x = Random.Range(m_xRange.x, m_xRange.y);
        float y = Random.Range(m_yRange.x, m_yRange.y);
        float z = Random.Range(m_zRange.x, m_zRange.y);

        return a_pos + new Vector3(x, y, z);
    }

}
