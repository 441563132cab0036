/// <summary>
/// The player's defence stats: one per kind of defence equipment, and their total.
/// </summary>
public enum DefenceType
{
    /// <summary>
    /// Enum values follow declaration order, so inserting a kind here shifts the value of Total.
    /// </summary>
    Armour,
    Helm,
    Shield,
    Rings,
    Total,
}
