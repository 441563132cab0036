/*
 * A reference that reports the Shield equipment type, loads its prefab from a serialized path, and
 * binds to the player's shield defence stat.
 */
using UnityEngine;

/// <summary>
/// A reference to a specific shield.
/// </summary>
public class ShieldRef : DefenceEquipmentRef
{
    [SerializeField]
    private string m_shield;

    [SerializeField]
    private float m_bashStunAccumulativeMultiplier = -1f;

    public override Equipment.EquipmentType Type { get { return Equipment.EquipmentType.Shield; } }

    /// <summary>
    /// Only the serialized string is returned, with no check that it is set.
    /// </summary>
    public override string EquipmentPrefabPath { get { return m_shield; } }

    public override PlayerDefenceStat Stat
    {
        // Every ShieldRef resolves to the same stat on Player.Instance.
        get { return Player.Instance.DefenceShield; }
    }

    public float BashStunAccumulativeMultiplier
    {
        get { return m_bashStunAccumulativeMultiplier; }
    }
}
