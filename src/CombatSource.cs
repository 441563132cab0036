/// <summary>
/// Which of its sources (weapon, shield, artifact...) a combatant attacks with; see CombatUtils.GetCombatSourceInfo.
/// </summary>
public enum CombatSource
{
    /// <summary>
    /// Values are implicit from zero, so inserting or reordering members renumbers them.
    /// </summary>
    Self,
    Primary,
    Secondary,
    Tertiary,
    LightAttack,
}
