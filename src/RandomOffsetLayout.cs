/*
 * Jitters each card's position and rotation at random, building each card from the previous card's
 * result so the jitter accumulates down the pile. Each card's offset from the base layout is kept
 * in two lists that OnCardAdded and OnCardRemoved keep aligned with the card list. Computing card
 * i reads entry i−1 and writes entry i, so cards must be laid out in ascending order for each one
 * to see its predecessor's latest offset. Every call draws new random values, so repeated layouts
 * give different results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomOffsetLayout : CardContainerLayout
{
    [SerializeField]
    private Vector3 m_randomPositionOffset;

    [SerializeField]
    private Vector3 m_randomRotationOffset;

    [SerializeField]
    private Vector3 m_maxPositionOffset;

    [SerializeField]
    private Vector3 m_maxRotationOffset;

    /// <summary>
    /// Entry i holds card i's last computed position minus its base layout position.
    /// </summary>
    private List<Vector3> m_positionOffsets = new List<Vector3>();

    private List<Quaternion> m_rotationOffsets = new List<Quaternion>();

    public override void OnCardAdded(Card a_card, int a_index, List<Card> a_cards)
    {
        base.OnCardAdded(a_card, a_index, a_cards);
        // Inserting at the card's index shifts later offsets along with their cards and creates
        // the slot that CalculatePosition writes.
        m_positionOffsets.Insert(a_index, Vector3.zero);
        m_rotationOffsets.Insert(a_index, Quaternion.identity);
    }

    public override void OnCardRemoved(Card a_card, int a_index, List<Card> a_cards)
    {
        base.OnCardRemoved(a_card, a_index, a_cards);
        m_positionOffsets.RemoveAt(a_index);
        m_rotationOffsets.RemoveAt(a_index);
    }

    protected override Vector3 CalculatePosition(Card a_card, List<Card> a_cards, int a_index)
    {
        Vector3 originalPostionOffset = base.CalculatePosition(a_card, a_cards, a_index);
        Vector3 p = originalPostionOffset;

        int index = a_index;

        if (index > 0)
        {
            // The previous card's base position plus its stored offset rebuilds where that card
            // was placed; one more m_cardSpacing step follows it.
            p = base.CalculatePosition(a_cards[index - 1], a_cards, index - 1) + m_positionOffsets[index - 1] + m_cardSpacing;
        }

        float x = UnityEngine.Random.Range(-m_randomPositionOffset.x, m_randomPositionOffset.x);
        float y = UnityEngine.Random.Range(-m_randomPositionOffset.y, m_randomPositionOffset.y);
        float z = UnityEngine.Random.Range(-m_randomPositionOffset.z, m_randomPositionOffset.z);

        // Clamps the resulting coordinate, not just the random part, to ±max. A max of 0 turns
        // clamping off for that axis.
        float maxX = ClampOffset(p.x + x, m_maxPositionOffset.x);
        float maxY = ClampOffset(p.y + y, m_maxPositionOffset.y);
        float maxZ = ClampOffset(p.z + z, m_maxPositionOffset.z);

        p = new Vector3(maxX, maxY, maxZ);
        m_positionOffsets[index] = p - originalPostionOffset;

        return p;
    }

    protected override Quaternion CalculateRotation(Card a_card, List<Card> a_cards, int a_index)
    {
        Quaternion originalRotationOffset = base.CalculateRotation(a_card, a_cards, a_index);
        Vector3 rot = originalRotationOffset.eulerAngles;

        // The index is found by looking the card up in the list; entry index−1 must already have
        // been filled by an earlier call.
        int index = a_cards.IndexOfRef(a_card);

        if(index > 0)
        {
            // Euler angles are added per component, and the sum is clamped per axis in degrees
            // below.
            rot = base.CalculateRotation(a_cards[index - 1], a_cards, a_index).eulerAngles + m_rotationOffsets[index - 1].eulerAngles + m_rotation;
        }

        float x = UnityEngine.Random.Range(-m_randomRotationOffset.x, m_randomRotationOffset.x);
        float y = UnityEngine.Random.Range(-m_randomRotationOffset.y, m_randomRotationOffset.y);
        float z = UnityEngine.Random.Range(-m_randomRotationOffset.z, m_randomRotationOffset.z);

        float maxX = ClampOffset(rot.x + x, m_maxRotationOffset.x);
        float maxY = ClampOffset(rot.y + y, m_maxRotationOffset.y);
        float maxZ = ClampOffset(rot.z + z, m_maxRotationOffset.z);

        rot = new Vector3(maxX, maxY, maxZ);
        m_rotationOffsets[index] = Quaternion.Euler(rot - originalRotationOffset.eulerAngles);

        return Quaternion.Euler(rot);
    }

    /// <summary>
    /// With max 5, the value 7 gives 5 and −9 gives −5. With max 0 the value is returned unchanged.
    /// </summary>
    private float ClampOffset(float a_value, float a_maxOffset)
    {
        if(a_maxOffset != 0f)
        {
            return Mathf.Clamp(a_value, -a_maxOffset, a_maxOffset);
        }

        return a_value;
    }
}
