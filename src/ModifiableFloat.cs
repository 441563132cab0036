/*
 * Holds a serialized base float with an offset and a multiplier, combined as (base + offset) ×
 * multiplier. Implicit conversions let it be assigned from, and used as, a plain float.
 */
using UnityEngine;

[System.Serializable]
public class ModifiableFloat
{
    [SerializeField] float m_value;
    /// <summary>
    /// Offset and multiplier are not marked for serialization, so only the base value is saved.
    /// </summary>
    float m_offset = 0f;
    float m_multiplier = 1f;

    public ModifiableFloat( float value )
    {
        m_offset = 0f;
        m_multiplier = 1f;
        m_value = value;
    }

    public static implicit operator ModifiableFloat( float value )
    {
        return new ModifiableFloat( value );
    }

    public static implicit operator float( ModifiableFloat m )
    {
        return m.Value;
    }


    // Properties
    public float BaseValue { get { return m_value; } set { m_value = value; } }
    public float Offset { get { return m_offset; } set { m_offset = value; } }
    public float Multiplier { get { return m_multiplier; } set { m_multiplier = value; } }
    /// <summary>
    /// Example: base 10, offset 2, multiplier 1.5 gives (10 + 2) × 1.5 = 18.
    /// </summary>
    public float Value { get { return (BaseValue + m_offset) * m_multiplier; } }


    // Public methods
    public void AddOffset( float amount )
    {
        m_offset += amount;
    }

    public void RemoveOffset( float amount )
    {
        m_offset -= amount;
    }

    public void AddMultiplier( float amount )
    {
        // Multipliers add rather than compound: adding 0.5 twice to the starting 1 gives 2, not
        // 2.25.
        m_multiplier += amount;
    }

    public void RemoveMultiplier( float amount )
    {
        m_multiplier -= amount;
    }
}
