using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// check the player's current armour state
/// </summary>
[Name("Armour Category")]
public class ConditionTaskArmour : ConditionTask
{
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public ArmourCategory m_armourCategory;

    #region Protected Methods

    /// <summary>
    /// check condition
    /// </summary>
    /// <returns></returns>
    protected override bool OnCheck()
    {
        // Compares only the category of the equipped armour's prefab, so any armour of that
        // category matches.
        return Player.Instance.InventoryData.Armour.Prefab.Category == m_armourCategory;
    }

    /// <summary>
    /// check the possibility that this condition can ever be satisfied
    /// </summary>
    /// <returns></returns>
    protected override bool OnCheckPossibility()
    {
        // Possibility mirrors the current check, so armour of another category is reported as
        // impossible rather than pending.
        return OnCheck();
    }

    /// <summary>
    /// info string
    /// </summary>
    protected override string info
    {
        get { return "Player has " + m_armourCategory + " armour"; }
    }
    #endregion
}
