using UnityEngine;

/// <summary>
/// An ability aimed at a target within a range and an angle of the way the player aims.
/// </summary>
public class AbilityRanged : Ability
{
    /// <summary>
    /// Both limits are set in the inspector and are read-only at runtime.
    /// </summary>
    [SerializeField]
    private float m_range = 10.0f;

    [SerializeField]
    private float m_angle = 45.0f;

    public float Range { get { return m_range; } }
    public float Angle { get { return m_angle; } }
}
