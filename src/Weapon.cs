using UnityEngine;

/// <summary>
/// The weapon the player can equip: it attacks with its combat source info and may carry an ability.
/// </summary>
public class Weapon : Equipment
{
    #region Exposed Fields

    [SerializeField]
    private CombatSourceInfo m_combatSourceInfo;

    #endregion // Exposed Fields

    #region Properties

    /// <summary>
    /// Hides the base Ref; yields null when the base reference is not a WeaponRef.
    /// </summary>
    public new WeaponRef Ref
    {
        get { return base.Ref as WeaponRef; }
    }

    public new CombatSourceInfo CombatSourceInfo
    {
        get { return m_combatSourceInfo; }
    }

    /// <summary>
    /// Looked up on every access; null when this object has no Ability component.
    /// </summary>
    public Ability Ability
    {
        get { return GetComponent<Ability>(); }
    }

    #endregion // Properties

    [System.Serializable]
    public class Data
    {
        public EquipmentCard Card = null;
        public WeaponRef Prefab = null;
    }
}
