/// <summary>
/// The shield the player can equip.
/// </summary>
public class Shield : DefenceEquipment
{
    /// <summary>
    /// Returned through a CombatSourceInfo property that hides the inherited member of that name.
    /// </summary>
    [UnityEngine.SerializeField]
    private CombatSourceInfo m_combatSourceInfo;

    public new CombatSourceInfo CombatSourceInfo
    {
        get { return m_combatSourceInfo; }
    }

    /// <summary>
    /// The inherited Ref narrowed to ShieldRef; null when the base ref is of another type.
    /// </summary>
    public new ShieldRef Ref
    {
        get { return base.Ref as ShieldRef; }
    }

    [System.Serializable]
    public class Data
    {
        public EquipmentCard Card = null;
        public ShieldRef Prefab = null;
    }
}
