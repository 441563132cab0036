/*
 * Tilts cards by random Euler angles drawn from a range chosen by card type, falling back to
 * m_defaultRange when no group matches. It applies from m_startIndex onward, or to every card when
 * that is -1. Each call draws fresh angles, so recalculating a layout gives new tilts.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainerLayoutCombatIntroRotation : CardContainerLayoutRotationOffset
{
    [System.Serializable]
    struct RotationRange
    {
        public Vector2 xRange;
        public Vector2 yRange;
        public Vector2 zRange;
    }

    [System.Serializable]
    struct RotationRangeGroup
    {
        public CardType Type;
        public RotationRange Range;
    }

    [SerializeField]
    RotationRange m_defaultRange;

    [SerializeField]
    RotationRangeGroup[] m_typeRanges;

    [SerializeField]
    int m_startIndex = -1;

    public override Quaternion Apply(Quaternion a_rot, Card a_card, List<Card> a_cards, int a_index)
    {
        if (m_startIndex == -1 || a_index >= m_startIndex)
        {
            a_rot = SetRotationForCard(a_card, a_rot);
        }

        return a_rot;
    }

    Quaternion SetRotationForCard(Card a_card, Quaternion a_rot)
    {
        RotationRange range = GetRotationRangeForType(a_card.CardType);
        // Each axis is drawn between the x and y components of its range vector.
        float x = Random.Range(range.xRange.x, range.xRange.y);
        float y = Random.Range(range.yRange.x, range.yRange.y);
        float z = Random.Range(range.zRange.x, range.zRange.y);

        return a_rot * Quaternion.Euler(x, y, z);
    }

    RotationRange GetRotationRangeForType(CardType a_type)
    {
        // The first group with a matching type wins, so later duplicates are never used.
        for (int i = 0; i < m_typeRanges.Length; ++i)
        {
            if (m_typeRanges[i].Type == a_type)
            {
                return m_typeRanges[i].Range;
            }
        }

        return m_defaultRange;
    }

}
