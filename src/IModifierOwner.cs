// Anything that owns modifiers (a modifier card, a utility card, a rule change).
public interface IModifierOwner
{
    /// <summary>
    /// One ModifierRef per owner, read through this property.
    /// </summary>
    ModifierRef Modifier { get; }
}
