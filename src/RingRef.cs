/*
 * Points at a ring prefab by its serialized path and ties it to the Ring equipment type and the
 * player's ring defence stat.
 */
using UnityEngine;

/// <summary>
/// A reference to a specific ring.
/// </summary>
public class RingRef : DefenceEquipmentRef
{
    [SerializeField]
    private string m_ring;

    public override Equipment.EquipmentType Type { get { return Equipment.EquipmentType.Ring; } }

    public override string EquipmentPrefabPath { get { return m_ring; } }

    public override PlayerDefenceStat Stat
    {
        get { return Player.Instance.DefenceRings; }
    }
}
