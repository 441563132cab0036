/*
 * Shrinks m_cardSpacing when more cards than m_spreadCardCapacity are reported, so the total
 * spread stays at the capacity's length.
 */
using UnityEngine;

public class SpreadLayout : CardContainerLayout
{
    [SerializeField]
    private int m_spreadCardCapacity = 40;

    private Vector3 m_initialCardSpacing;

    protected override void Awake()
    {
        base.Awake();
        m_initialCardSpacing = m_cardSpacing;
    }

    public int NumberOfCards
    {
        set
        {
            if(value > m_spreadCardCapacity)
            {
                // With capacity 40, 80 cards halve the spacing. 40 or fewer restore the spacing
                // saved in Awake, so this setter relies on Awake having run first.
                float p = (float)m_spreadCardCapacity / (float)value;
                m_cardSpacing = m_initialCardSpacing * p;
            }
            else
                m_cardSpacing = m_initialCardSpacing;
        }
    }
}
