/*
 * Adds a fixed amount to a layout index. For example, an offset of 0.5 places card 2 at the
 * spacing times 2.5.
 */
using UnityEngine;

public class CardContainerLayoutIndexOffset : MonoBehaviour {

    [SerializeField]
    float m_offset;

    public void SetOffset(float a_offset)
    {
        m_offset = a_offset;
    }

    public float AdjustIndex(float a_index)
    {
        return a_index + m_offset;
    }

}
