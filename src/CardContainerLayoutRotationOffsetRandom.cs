/*
 * Adds a random Euler rotation to cards from m_startIndex onward, or to every card when it is -1.
 * Each call draws new angles on all three axes, each between the x and y components of that axis's
 * range vector.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainerLayoutRotationOffsetRandom : CardContainerLayoutRotationOffset
{
    [SerializeField]
    Vector2 m_xRange;
    [SerializeField]
    Vector2 m_yRange;
    [SerializeField]
    Vector2 m_zRange;

    [SerializeField]
    int m_startIndex = -1;

    public override Quaternion Apply(Quaternion a_rot, Card a_card, List<Card> a_cards, int a_index)
    {
        if (m_startIndex == -1 || a_index >= m_startIndex)
        {
            float x = Random.Range(m_xRange.x, m_xRange.y);
            float y = Random.Range(m_yRange.x, m_yRange.y);
            float z = Random.Range(m_zRange.x, m_zRange.y);

            // Right-multiplying applies the random turn about the card's own axes.
            return a_rot * Quaternion.Euler(x, y, z);
        }

        return a_rot;
    }

}
