/*
 * Stores a weapon's tuning in serialized fields and exposes it read-only. Type always reports
 * Weapon, and EquipmentPrefabPath is whatever string m_weapon holds. By default the weapon is a
 * one-handed sword with damage and speed 1.
 */
using UnityEngine;

/// <summary>
/// A reference to a specific weapon: how it is held, its kind, damage and speed.
/// </summary>
public class WeaponRef : EquipmentRef
{
    #region Exposed Fields

    [SerializeField]
    private string m_weapon;

    [SerializeField]
    private Handedness m_handedness = Handedness.OneHanded;

    [SerializeField]
    private WeaponCategory m_category = WeaponCategory.Sword;

    [SerializeField]
    private float m_damage = 1.0f;

    [SerializeField]
    private float m_speed = 1.0f;

    #endregion // Exposed Fields

    #region Properties

    public override Equipment.EquipmentType Type { get { return Equipment.EquipmentType.Weapon; } }

    public override string EquipmentPrefabPath { get { return m_weapon; } }

    public Handedness Handedness { get { return m_handedness; } }

    public WeaponCategory Category { get { return m_category; } }

    public float Damage { get { return m_damage; } }

    public float Speed { get { return m_speed; } }

    #endregion // Properties
}
